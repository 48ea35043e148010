/*
 * Checks a SQL Server connection string by really opening a connection and disposing of it at
 * once.
 */
using System;
using System.Data.SqlClient;

namespace Talbero.CodeMaker.GUI.Codes
{
    /// <summary>
    /// 数据库操作类
    /// </summary>
    public class DBMgt
    {
        /// <summary>
        /// 测试MSSQL数据库连接
        /// </summary>
        /// <param name="connString">连接字符串</param>
        /// <returns>连接能打开时为true</returns>
        public static bool MSSQL_TestConnection(string connString)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(connString))
                {
                    conn.Open();
                    return true;
                }
            }
            catch (Exception)
            {
                // Every exception maps to false, so a malformed string, an unreachable server and
                // a rejected login look alike to the caller.
                return false;
            }
        }
    }
}
