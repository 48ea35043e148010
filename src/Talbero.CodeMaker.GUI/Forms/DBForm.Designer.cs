namespace Talbero.CodeMaker.GUI.Forms
{
    partial class DBForm
    {
        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing">是否释放托管资源</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DBForm));
            this.gbDatabaseType = new System.Windows.Forms.GroupBox();
            this.pnlDatabaseType = new System.Windows.Forms.FlowLayoutPanel();
            this.radMssql = new System.Windows.Forms.RadioButton();
            this.radMySql = new System.Windows.Forms.RadioButton();
            this.radAccess = new System.Windows.Forms.RadioButton();
            this.pnlMssql = new System.Windows.Forms.Panel();
            this.radMSSQL_AuthzSqlServer = new System.Windows.Forms.RadioButton();
            this.radMSSQL_AuthzWindows = new System.Windows.Forms.RadioButton();
            this.txtMSSQL_Password = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtMSSQL_UserName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtMSSQL_DataSource = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.gbDBConn = new System.Windows.Forms.GroupBox();
            this.tsTools = new System.Windows.Forms.ToolStrip();
            this.tsbtnTestConn = new System.Windows.Forms.ToolStripButton();
            this.tsbtnSave = new System.Windows.Forms.ToolStripButton();
            this.tsbtnClose = new System.Windows.Forms.ToolStripButton();
            this.gbDatabaseType.SuspendLayout();
            this.pnlDatabaseType.SuspendLayout();
            this.pnlMssql.SuspendLayout();
            this.gbDBConn.SuspendLayout();
            this.tsTools.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbDatabaseType
            // 
            this.gbDatabaseType.Controls.Add(this.pnlDatabaseType);
            this.gbDatabaseType.Location = new System.Drawing.Point(12, 39);
            this.gbDatabaseType.Name = "gbDatabaseType";
            this.gbDatabaseType.Size = new System.Drawing.Size(157, 206);
            this.gbDatabaseType.TabIndex = 1;
            this.gbDatabaseType.TabStop = false;
            this.gbDatabaseType.Text = "数据库类型";
            // 
            // pnlDatabaseType
            // 
            this.pnlDatabaseType.Controls.Add(this.radMssql);
            this.pnlDatabaseType.Controls.Add(this.radMySql);
            this.pnlDatabaseType.Controls.Add(this.radAccess);
            this.pnlDatabaseType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDatabaseType.Location = new System.Drawing.Point(3, 17);
            this.pnlDatabaseType.Margin = new System.Windows.Forms.Padding(10, 10, 10, 3);
            this.pnlDatabaseType.Name = "pnlDatabaseType";
            this.pnlDatabaseType.Size = new System.Drawing.Size(151, 186);
            this.pnlDatabaseType.TabIndex = 0;
            // 
            // radMssql
            // 
            this.radMssql.AutoSize = true;
            this.radMssql.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.radMssql.Location = new System.Drawing.Point(15, 20);
            this.radMssql.Margin = new System.Windows.Forms.Padding(15, 20, 20, 3);
            this.radMssql.Name = "radMssql";
            this.radMssql.Size = new System.Drawing.Size(113, 16);
            this.radMssql.TabIndex = 0;
            this.radMssql.TabStop = true;
            this.radMssql.Tag = "pnlMssql";
            this.radMssql.Text = "MSSQL 2005/2008";
            this.radMssql.UseVisualStyleBackColor = true;
            this.radMssql.CheckedChanged += new System.EventHandler(this.radDb_CheckedChanged);
            // 
            // radMySql
            // 
            this.radMySql.AutoSize = true;
            this.radMySql.Enabled = false;
            this.radMySql.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.radMySql.Location = new System.Drawing.Point(15, 49);
            this.radMySql.Margin = new System.Windows.Forms.Padding(15, 10, 20, 3);
            this.radMySql.Name = "radMySql";
            this.radMySql.Size = new System.Drawing.Size(53, 16);
            this.radMySql.TabIndex = 1;
            this.radMySql.TabStop = true;
            this.radMySql.Text = "MySql";
            this.radMySql.UseVisualStyleBackColor = true;
            this.radMySql.CheckedChanged += new System.EventHandler(this.radDb_CheckedChanged);
            // 
            // radAccess
            // 
            this.radAccess.AutoSize = true;
            this.radAccess.Enabled = false;
            this.radAccess.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.radAccess.Location = new System.Drawing.Point(15, 78);
            this.radAccess.Margin = new System.Windows.Forms.Padding(15, 10, 20, 3);
            this.radAccess.Name = "radAccess";
            this.radAccess.Size = new System.Drawing.Size(59, 16);
            this.radAccess.TabIndex = 2;
            this.radAccess.TabStop = true;
            this.radAccess.Text = "Access";
            this.radAccess.UseVisualStyleBackColor = true;
            this.radAccess.CheckedChanged += new System.EventHandler(this.radDb_CheckedChanged);
            // 
            // pnlMssql
            // 
            this.pnlMssql.Controls.Add(this.radMSSQL_AuthzSqlServer);
            this.pnlMssql.Controls.Add(this.radMSSQL_AuthzWindows);
            this.pnlMssql.Controls.Add(this.txtMSSQL_Password);
            this.pnlMssql.Controls.Add(this.label4);
            this.pnlMssql.Controls.Add(this.txtMSSQL_UserName);
            this.pnlMssql.Controls.Add(this.label3);
            this.pnlMssql.Controls.Add(this.label5);
            this.pnlMssql.Controls.Add(this.txtMSSQL_DataSource);
            this.pnlMssql.Controls.Add(this.label1);
            this.pnlMssql.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMssql.Location = new System.Drawing.Point(3, 17);
            this.pnlMssql.Name = "pnlMssql";
            this.pnlMssql.Size = new System.Drawing.Size(277, 186);
            this.pnlMssql.TabIndex = 0;
            this.pnlMssql.Tag = "mssql";
            this.pnlMssql.VisibleChanged += new System.EventHandler(this.pnlDb_VisibleChanged);
            // 
            // radMSSQL_AuthzSqlServer
            // 
            this.radMSSQL_AuthzSqlServer.AutoSize = true;
            this.radMSSQL_AuthzSqlServer.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.radMSSQL_AuthzSqlServer.Location = new System.Drawing.Point(92, 78);
            this.radMSSQL_AuthzSqlServer.Name = "radMSSQL_AuthzSqlServer";
            this.radMSSQL_AuthzSqlServer.Size = new System.Drawing.Size(131, 16);
            this.radMSSQL_AuthzSqlServer.TabIndex = 4;
            this.radMSSQL_AuthzSqlServer.TabStop = true;
            this.radMSSQL_AuthzSqlServer.Text = "SQL Server验证方式";
            this.radMSSQL_AuthzSqlServer.UseVisualStyleBackColor = true;
            this.radMSSQL_AuthzSqlServer.CheckedChanged += new System.EventHandler(this.radAuthzSqlServer_CheckedChanged);
            // 
            // radMSSQL_AuthzWindows
            // 
            this.radMSSQL_AuthzWindows.AutoSize = true;
            this.radMSSQL_AuthzWindows.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.radMSSQL_AuthzWindows.Location = new System.Drawing.Point(92, 53);
            this.radMSSQL_AuthzWindows.Name = "radMSSQL_AuthzWindows";
            this.radMSSQL_AuthzWindows.Size = new System.Drawing.Size(113, 16);
            this.radMSSQL_AuthzWindows.TabIndex = 3;
            this.radMSSQL_AuthzWindows.TabStop = true;
            this.radMSSQL_AuthzWindows.Text = "Windows验证方式";
            this.radMSSQL_AuthzWindows.UseVisualStyleBackColor = true;
            this.radMSSQL_AuthzWindows.CheckedChanged += new System.EventHandler(this.radAuthzWindows_CheckedChanged);
            // 
            // txtMSSQL_Password
            // 
            this.txtMSSQL_Password.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMSSQL_Password.Location = new System.Drawing.Point(92, 136);
            this.txtMSSQL_Password.Name = "txtMSSQL_Password";
            this.txtMSSQL_Password.Size = new System.Drawing.Size(150, 21);
            this.txtMSSQL_Password.TabIndex = 8;
            this.txtMSSQL_Password.UseSystemPasswordChar = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.label4.Location = new System.Drawing.Point(48, 140);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 12);
            this.label4.TabIndex = 7;
            this.label4.Text = "密码：";
            // 
            // txtMSSQL_UserName
            // 
            this.txtMSSQL_UserName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMSSQL_UserName.Location = new System.Drawing.Point(92, 109);
            this.txtMSSQL_UserName.Name = "txtMSSQL_UserName";
            this.txtMSSQL_UserName.Size = new System.Drawing.Size(150, 21);
            this.txtMSSQL_UserName.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.label3.Location = new System.Drawing.Point(36, 114);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "用户名：";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.label5.Location = new System.Drawing.Point(24, 56);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 2;
            this.label5.Text = "验证方式：";
            // 
            // txtMSSQL_DataSource
            // 
            this.txtMSSQL_DataSource.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMSSQL_DataSource.Location = new System.Drawing.Point(92, 19);
            this.txtMSSQL_DataSource.Name = "txtMSSQL_DataSource";
            this.txtMSSQL_DataSource.Size = new System.Drawing.Size(150, 21);
            this.txtMSSQL_DataSource.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.label1.Location = new System.Drawing.Point(12, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "数据库地址：";
            // 
            // gbDBConn
            // 
            this.gbDBConn.Controls.Add(this.pnlMssql);
            this.gbDBConn.Location = new System.Drawing.Point(179, 39);
            this.gbDBConn.Name = "gbDBConn";
            this.gbDBConn.Size = new System.Drawing.Size(283, 206);
            this.gbDBConn.TabIndex = 2;
            this.gbDBConn.TabStop = false;
            this.gbDBConn.Text = "数据库连接信息";
            // 
            // tsTools
            // 
            this.tsTools.BackColor = System.Drawing.Color.FromArgb(255, 224, 192);
            this.tsTools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnTestConn,
            this.tsbtnSave,
            this.tsbtnClose});
            this.tsTools.Location = new System.Drawing.Point(0, 0);
            this.tsTools.Name = "tsTools";
            this.tsTools.Size = new System.Drawing.Size(473, 25);
            this.tsTools.TabIndex = 0;
            this.tsTools.Text = "toolStrip1";
            // 
            // tsbtnTestConn
            // 
            this.tsbtnTestConn.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.tsbtnTestConn.Image = global::Talbero.CodeMaker.GUI.Properties.Resources.test;
            this.tsbtnTestConn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnTestConn.Name = "tsbtnTestConn";
            this.tsbtnTestConn.Size = new System.Drawing.Size(75, 22);
            this.tsbtnTestConn.Text = "测试连接";
            this.tsbtnTestConn.Click += new System.EventHandler(this.btnTestConn_Click);
            // 
            // tsbtnSave
            // 
            this.tsbtnSave.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.tsbtnSave.Image = global::Talbero.CodeMaker.GUI.Properties.Resources.save;
            this.tsbtnSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnSave.Name = "tsbtnSave";
            this.tsbtnSave.Size = new System.Drawing.Size(75, 22);
            this.tsbtnSave.Text = "保存配置";
            this.tsbtnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // tsbtnClose
            // 
            this.tsbtnClose.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.tsbtnClose.Image = global::Talbero.CodeMaker.GUI.Properties.Resources.close1;
            this.tsbtnClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnClose.Name = "tsbtnClose";
            this.tsbtnClose.Size = new System.Drawing.Size(51, 22);
            this.tsbtnClose.Text = "关闭";
            this.tsbtnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // DBForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(196, 225, 255);
            this.ClientSize = new System.Drawing.Size(473, 262);
            this.Controls.Add(this.tsTools);
            this.Controls.Add(this.gbDBConn);
            this.Controls.Add(this.gbDatabaseType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DBForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "数据库配置";
            this.gbDatabaseType.ResumeLayout(false);
            this.pnlDatabaseType.ResumeLayout(false);
            this.pnlDatabaseType.PerformLayout();
            this.pnlMssql.ResumeLayout(false);
            this.pnlMssql.PerformLayout();
            this.gbDBConn.ResumeLayout(false);
            this.tsTools.ResumeLayout(false);
            this.tsTools.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox gbDatabaseType;
        private System.Windows.Forms.FlowLayoutPanel pnlDatabaseType;
        private System.Windows.Forms.RadioButton radMssql;
        private System.Windows.Forms.RadioButton radMySql;
        private System.Windows.Forms.RadioButton radAccess;
        private System.Windows.Forms.Panel pnlMssql;
        private System.Windows.Forms.RadioButton radMSSQL_AuthzSqlServer;
        private System.Windows.Forms.RadioButton radMSSQL_AuthzWindows;
        private System.Windows.Forms.TextBox txtMSSQL_Password;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtMSSQL_UserName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtMSSQL_DataSource;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox gbDBConn;
        private System.Windows.Forms.ToolStrip tsTools;
        private System.Windows.Forms.ToolStripButton tsbtnTestConn;
        private System.Windows.Forms.ToolStripButton tsbtnSave;
        private System.Windows.Forms.ToolStripButton tsbtnClose;
    }
}
