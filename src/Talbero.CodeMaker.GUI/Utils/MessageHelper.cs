using System.Windows.Forms;

namespace Talbero.CodeMaker.GUI.Utils
{
    /// <summary>
    /// 消息框帮助类
    /// </summary>
    public class MessageHelper
    {
        /// <summary>
        /// 显示提示信息
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="text">内容</param>
        public static void ShowInformation(string title, string text)
        {
            MessageBox.Show(text, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// 显示警告信息
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="text">内容</param>
        public static void ShowWarning(string title, string text)
        {
            MessageBox.Show(text, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
