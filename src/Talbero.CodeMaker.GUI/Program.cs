/*
 * Starts the WinForms application and picks its first window from the command line: a first
 * argument of exactly "about", compared case-sensitively, opens AboutForm; anything else, no
 * arguments or "About" included, opens DBForm, and later arguments are ignored.
 */
using System;
using System.Windows.Forms;
using Talbero.CodeMaker.GUI.Forms;

namespace Talbero.CodeMaker.GUI
{
    /// <summary>
    /// 程序入口
    /// </summary>
    static class Program
    {
        /// <summary>
        /// 无参数时打开数据库配置窗口，参数 about 打开关于窗口
        /// </summary>
        /// <param name="args">命令行参数</param>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (args.Length > 0 && args[0] == "about")
            {
                Application.Run(new AboutForm());
            }
            else
            {
                Application.Run(new DBForm());
            }
        }
    }
}
