/*
 * Holds the settings of a SQL Server connection and turns them into and out of a connection string
 * with SqlConnectionStringBuilder: the two-argument constructor parses a string and ToString
 * writes one, so a string made by ToString reads back into the same fields. The database type is
 * kept beside the string, never inside it. A default instance has empty strings and integrated
 * security off.
 */
using System.Data.SqlClient;

namespace Talbero.CodeMaker.GUI.Modal
{
    /// <summary>
    /// 数据库配置信息
    /// </summary>
    public class DBModal
    {
        private string databaseType = string.Empty;
        private string dataSource = string.Empty;
        private string user = string.Empty;
        private string pwd = string.Empty;
        private bool isWindowsAuthz;

        /// <summary>
        /// 构造函数
        /// </summary>
        public DBModal()
        {
        }

        /// <summary>
        /// 从连接字符串读取配置信息，空字符串得到空的配置信息
        /// </summary>
        /// <param name="databaseType">数据库类型</param>
        /// <param name="connString">ToString 得到的连接字符串</param>
        public DBModal(string databaseType, string connString)
        {
            // A null string is read as empty, which leaves every keyword unset; a string with an
            // unknown keyword or bad syntax makes the builder throw out of this constructor.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connString ?? string.Empty);
            this.databaseType = databaseType;
            // Only these four settings are taken, so other keywords such as Initial Catalog are
            // dropped and ToString won't write them back. Example: "Data Source=.;Integrated
            // Security=True" gives DataSource ".", User and Pwd empty, IsWindowsAuthz true.
            this.dataSource = builder.DataSource;
            this.user = builder.UserID;
            this.pwd = builder.Password;
            this.isWindowsAuthz = builder.IntegratedSecurity;
        }

        /// <summary>
        /// 数据库类型
        /// </summary>
        public string DatabaseType
        {
            get
            {
                return databaseType;
            }
            set
            {
                databaseType = value;
            }
        }

        /// <summary>
        /// 数据库地址
        /// </summary>
        public string DataSource
        {
            get
            {
                return dataSource;
            }
            set
            {
                dataSource = value;
            }
        }

        /// <summary>
        /// 用户名
        /// </summary>
        public string User
        {
            get
            {
                return user;
            }
            set
            {
                user = value;
            }
        }

        /// <summary>
        /// 密码
        /// </summary>
        public string Pwd
        {
            get
            {
                return pwd;
            }
            set
            {
                pwd = value;
            }
        }

        /// <summary>
        /// 是否Windows验证方式
        /// </summary>
        public bool IsWindowsAuthz
        {
            get
            {
                return isWindowsAuthz;
            }
            set
            {
                isWindowsAuthz = value;
            }
        }

        /// <summary>
        /// SQL Server 连接字符串
        /// </summary>
        /// <returns>连接字符串</returns>
        public override string ToString()
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = this.dataSource;
            // User and password are written whatever IsWindowsAuthz says, and databaseType is left
            // out of the string.
            builder.IntegratedSecurity = this.isWindowsAuthz;
            builder.UserID = this.user;
            builder.Password = this.pwd;
            return builder.ConnectionString;
        }
    }
}
