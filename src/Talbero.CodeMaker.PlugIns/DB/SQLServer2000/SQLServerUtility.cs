/*
 * Supplies SQL Server connections built from one connection string that a static field shares
 * across every instance. The string is read from the "mssql2000" configuration entry on first use,
 * unless a caller has already set it.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Data.Common;
using Talbero.CodeMaker.Core.DB;

namespace Talbero.CodeMaker.PlugIns.DB.SQLServer2000
{
    public class SQLServerUtility:IDBUtility
    {
        private static string m_ConnectionString = null;

        #region IDBUtility 成员

        public string ConnectionString
        {
            get
            {
                if (m_ConnectionString == null)
                {
                    m_ConnectionString = ConfigurationManager.ConnectionStrings["mssql2000"].ConnectionString;
                }
                return m_ConnectionString;
            }
            set
            {
                m_ConnectionString = value;
            }
        }

        public DbConnection GetConnection()
        {
            try
            {
                // The connection comes back unopened, and the caller opens and disposes it.
                return new SqlConnection(this.ConnectionString);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public void CloseConnection()
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
