using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Talbero.CodeMaker.GUI.Forms
{
    /// <summary>
    /// 关于软件的窗口
    /// </summary>
    public partial class AboutForm : Form
    {
        #region 控件自定义方法

        /// <summary>
        /// 构造函数
        /// </summary>
        public AboutForm()
        {
            // 载入控件
            InitializeComponent();
        }

        /// <summary>
        /// 关闭操作处理
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发参数</param>
        private void btnClose_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 打开我的博客操作处理
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发参数</param>
        private void lnkMyBlog_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Starts Internet Explorer by its executable name rather than the default browser.
            Process.Start("iexplore.exe", "http://blog.example/author/");
        }

        /// <summary>
        /// 初始化窗口操作处理
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发参数</param>
        private void AboutForm_Load(object sender, EventArgs e)
        {
            this.lblSoftwareName.Text = "代码生成工具 " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(3) ;
        }

        #endregion
    }
}
