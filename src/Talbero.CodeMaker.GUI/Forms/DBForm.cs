/*
 * Edits and stores database connection settings. Checking a database-type radio button hides every
 * control in gbDBConn and shows the panel named by the button's Tag. That panel's VisibleChanged
 * handler then loads the stored connection string for the panel's own Tag through opXml, wraps it
 * in a DBModal and fills the fields. Testing and saving both rebuild a DBModal from the current
 * fields with GetSelectedServer. Testing passes its string form to DBMgt, and saving writes it
 * back through opXml under the same type key used for loading.
 */
using System;
using System.Windows.Forms;
using Talbero.CodeMaker.GUI.Codes;
using Talbero.CodeMaker.GUI.Modal;
using Talbero.CodeMaker.GUI.Utils;

namespace Talbero.CodeMaker.GUI.Forms
{
    /// <summary>
    /// 数据库配置窗口
    /// </summary>
    public partial class DBForm : Form
    {
        #region 变量定义

        /// <summary>
        /// XML帮助类
        /// </summary>
        private XmlMgt opXml = new XmlMgt();

        #endregion

        #region 控件自定义方法

        /// <summary>
        /// 构造函数
        /// </summary>
        public DBForm()
        {
            // 载入控件
            InitializeComponent();
        }

        /// <summary>
        /// 数据库类型切换操作处理
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发参数</param>
        private void radDb_CheckedChanged(object sender, EventArgs e)
        {
            if (sender is RadioButton)
            {
                // 设置DB配置信息为不可见
                for (int i = 0; i < this.gbDBConn.Controls.Count; i++)
                {
                    // Hiding everything first leaves at most the selected panel shown, because
                    // CheckedChanged fires for the button being unchecked as well as the one being
                    // checked.
                    this.gbDBConn.Controls[i].Visible = false;
                }
                // 得到触发对象的标记
                RadioButton radDb = sender as RadioButton;
                // The Tag names a child control of gbDBConn, for example radMssql carries
                // "pnlMssql". Buttons without a Tag, such as radMySql and radAccess, return here
                // and leave all panels hidden.
                string strDataBaseType = radDb.Tag == null ? null : radDb.Tag.ToString();
                if (strDataBaseType == null) return;
                // 设置相应DB的配置信息为可见
                this.gbDBConn.Controls[strDataBaseType].Visible = true;
            }
        }

        /// <summary>
        /// 关闭按钮操作处理
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发参数</param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// DB服务器DB切换操作处理
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发参数</param>
        private void pnlDb_VisibleChanged(object sender, EventArgs e)
        {
            if (sender is Panel)
            {
                // 得到触发对象已经数据库类型
                Panel pnl = sender as Panel;
                // The panel's Tag, "mssql" for pnlMssql, is the key for the stored connection
                // string. The handler does not test Visible, so hiding a panel reloads its fields
                // too.
                string strDatabaseType = pnl.Tag == null ? null : pnl.Tag.ToString();
                if (strDatabaseType == null) return;
                string strConn = this.opXml.GetConnString(strDatabaseType);
                DBModal modal = new DBModal(strDatabaseType, strConn);
                // Only "mssql" fills any fields, and other types build the modal without using it.
                switch (strDatabaseType)
                {
                    case "mssql":
                       this.InitMssqlText(modal);
                        break;
                }
            }
        }

        /// <summary>
        /// 初始化MSSQL数据库配置信息
        /// </summary>
        /// <param name="modal">MSSQL数据库配置信息</param>
        private void InitMssqlText(DBModal modal)
        {
            this.txtMSSQL_DataSource.Text = modal.DataSource;
            this.txtMSSQL_UserName.Text = modal.User;
            this.txtMSSQL_Password.Text = modal.Pwd;

            // Assigning Checked raises the two authentication handlers below, which set ReadOnly
            // on the user name and password boxes.
            this.radMSSQL_AuthzWindows.Checked = modal.IsWindowsAuthz;
            this.radMSSQL_AuthzSqlServer.Checked = !modal.IsWindowsAuthz;
        }

        /// <summary>
        /// 选择Windows验证方式操作处理
        /// </summary>
        /// <param name="sender">触发对境</param>
        /// <param name="e">触发参数</param>
        private void radAuthzWindows_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on any change to this button's Checked state, whether it becomes checked or
            // unchecked.
            this.txtMSSQL_UserName.ReadOnly = true;
            this.txtMSSQL_Password.ReadOnly = true;
        }

        /// <summary>
        /// 选择SQLServer验证方式操作处理
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发参数</param>
        private void radAuthzSqlServer_CheckedChanged(object sender, EventArgs e)
        {
            this.txtMSSQL_UserName.ReadOnly = false;
            this.txtMSSQL_Password.ReadOnly = false;
        }

        /// <summary>
        /// 测试连接操作处理
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发参数</param>
        private void btnTestConn_Click(object sender, EventArgs e)
        {
            bool flg = false;
            DBModal modal = this.GetSelectedServer();
            if (modal == null) return;
            // Only MSSQL is tested. With any other selection flg stays false and the failure
            // warning is shown.
            if (this.radMssql.Checked)
            {
                // The modal's string form is used as the connection string, the same form that
                // btnSave_Click stores.
                flg = DBMgt.MSSQL_TestConnection(modal.ToString());
            }
            if (flg) MessageHelper.ShowInformation("提示", "数据库连接成功");
            else MessageHelper.ShowWarning("错误", "数据库连接失败");  
        }

        /// <summary>
        /// 保存信息操作处理
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发参数</param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            DBModal modal = this.GetSelectedServer();
            // Nothing is saved, and no success shown, while no database type is selected.
            if (modal.DatabaseType == null) return;
            // Stores under DatabaseType, the same key pnlDb_VisibleChanged reads, so the saved
            // values appear the next time the panel is shown.
            this.opXml.SetConnString(modal.DatabaseType, modal.ToString());
            MessageHelper.ShowInformation("提示", "数据库配置保存成功");
        }

        /// <summary>
        /// 获得当前选中的DB信息
        /// </summary>
        /// <returns>选中的DB信息</returns>
        private DBModal GetSelectedServer()
        {
            // DatabaseType is set only in the MSSQL branch. With no type checked, the modal keeps
            // its default values.
            DBModal modal = new DBModal();
            if (this.radMssql.Checked)
            {
                modal.DatabaseType = "mssql";
                modal.DataSource = this.txtMSSQL_DataSource.Text;
                modal.IsWindowsAuthz = this.radMSSQL_AuthzWindows.Checked;
                // The user name and password are trimmed, but the data source is taken as typed.
                modal.User = this.txtMSSQL_UserName.Text.Trim();
                modal.Pwd = this.txtMSSQL_Password.Text.Trim();
            }
            return modal;
        }
        #endregion
    }
}
