/*
 * Reads SQL Server's per-database system tables (sysdatabases, sysobjects, syscolumns,
 * sysproperties) and maps their rows into database, table and column models keyed by name. Each
 * query opens its own connection from the inherited GetConnection and switches it to the target
 * database with ChangeDatabase before running, because these catalog tables belong to each
 * database. GetTables calls GetTableDescription once for every name it keeps, so each kept table
 * costs one more connection. GetColumns takes column names and .NET types from a schema-only
 * query, then merges in the texts from GetColumnDescription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talbero.CodeMaker.Core.DB;
using System.Data.SqlClient;
using Talbero.CodeMaker.Core.Model;
using System.Data;

namespace Talbero.CodeMaker.PlugIns.DB.SQLServer2000
{
    public class SQLServerSchema : SQLServerUtility, IDBSchema
    {
        public IDictionary<string, DatabaseModal> GetDatabases()
        {
            IDictionary<string, DatabaseModal> list = new Dictionary<string, DatabaseModal>();
            // string.Format with no arguments returns the text unchanged.
            string sql = string.Format("select name from sysdatabases");
            using (SqlConnection conn = (SqlConnection)GetConnection())
            {
                conn.Open();
                // The database list lives in master, so the query works whichever database the
                // connection starts in.
                conn.ChangeDatabase("master");
                SqlCommand cmd = new SqlCommand(sql, conn);
                SqlDataReader reader = cmd.ExecuteReader();
                DatabaseModal database;

                while (reader.Read())
                {
                    database = new DatabaseModal();
                    database.DatabaseName = reader[0].ToString();
                    // Dictionary.Add throws on a duplicate key, so each name read must be
                    // distinct.
                    list.Add(
                        database.DatabaseName,
                        database
                        );
                }
                reader.Close();


            }
            return list;
        }

        public IList<string> GetTableNames(string databaseName)
        {
            IList<string> list = new List<string>();
            // Type 'U' is a user table and 'V' a view; the names come back sorted.
            string sql = string.Format("select name from sysobjects where type='V' or type='U' order by name asc");
            using (SqlConnection conn = (SqlConnection)GetConnection())
            {
                conn.Open();
                conn.ChangeDatabase(databaseName);
                SqlCommand cmd = new SqlCommand(sql, conn);
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    list.Add(reader[0].ToString());

                }
                reader.Close();


            }
            return list;
        }

        /// <summary>
        /// Lists the tables and views named in tableNames, or all of them when it is null. Each one
        /// opens another connection to fetch its description.
        /// </summary>
        public IDictionary<string, TableModal> GetTables(string databaseName, string[] tableNames)
        {
            IDictionary<string, TableModal> list = new Dictionary<string, TableModal>();
            string sql = "select name from sysobjects where type='V' or type='U' order by name asc";
            using (SqlConnection conn = (SqlConnection)GetConnection())
            {
                conn.Open();
                conn.ChangeDatabase(databaseName);
                SqlCommand cmd = new SqlCommand(sql, conn);
                SqlDataReader reader = cmd.ExecuteReader();
                string tableDescription = null;
                TableModal table;
                while (reader.Read())
                {
                    table = new TableModal();
                    table.TableName = reader[0].ToString();
                    // The filter runs in C# after each name is read. Enumerable.Contains uses
                    // default string equality, so "Orders" does not match "orders", and an empty
                    // array keeps nothing.
                    if (tableNames != null && !tableNames.Contains(table.TableName))
                        continue;
                    table.DatabaseName = databaseName;
                    // Opens a second connection while this reader is still open on the first.
                    tableDescription = GetTableDescription(databaseName, table.TableName);
                    table.TableDescription = tableDescription;
                    list.Add(
                        table.TableName,
                        table
                        );

                }
                reader.Close();


            }
            return list;
        }

        public IDictionary<string, TableModal> GetTables(string databaseName)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IDictionary<string, ColumnModal> GetColumns(string databaseName, string tableName)
        {
            IDictionary<string, ColumnModal> list = new Dictionary<string, ColumnModal>();
            DataTable dtb = new DataTable();

            // "top 0" returns columns but no rows, so only the schema is filled. The table is named
            // with its owner. A closing bracket is doubled so each name stays inside its brackets,
            // for example a]b becomes [a]]b]. A null or unknown table has no owner, which gives [].
            string sql = "select top 0 * from [{0}].[{1}]";
            using (SqlConnection conn = (SqlConnection)GetConnection())
            {
                conn.Open();
                conn.ChangeDatabase(databaseName);
                // Looks up the owner name of the object with this name, to qualify the table in
                // the query below.
                SqlCommand cmd = new SqlCommand("select user_name(uid) from sysobjects where name=@tableName", conn);
                cmd.Parameters.AddWithValue("@tableName", (object)tableName ?? DBNull.Value);
                sql = string.Format(sql, Convert.ToString(cmd.ExecuteScalar()).Replace("]", "]]"), (tableName ?? string.Empty).Replace("]", "]]"));
                SqlDataAdapter adp = new SqlDataAdapter(sql, conn);
                // The connection is already open, so Fill leaves it open and the using block
                // closes it.
                adp.Fill(dtb);

            }

            // Runs after the first connection is closed, on a connection of its own.
            IDictionary<string, string> description = GetColumnDescription(databaseName, tableName);
            ColumnModal column;
            foreach (DataColumn item in dtb.Columns)
            {
                column = new ColumnModal();
                column.ColumnName = item.ColumnName;
                // This is the .NET type name the provider maps to, for example System.Int32 for an
                // int column, not the SQL type name.
                column.ColumnType = item.DataType.ToString();
                column.TableName = tableName;
                // A column with no stored description gets an empty string, never null.
                column.Description = description.ContainsKey(column.ColumnName) ? description[column.ColumnName] : string.Empty;
                // A DataTable keeps its column names unique, so Add does not see a duplicate here.
                list.Add(
                    column.ColumnName,
                    column
                    );
            }
            return list;
        }

        private string GetTableDescription(string databaseName, string tableName)
        {
            try
            {
                string description = null;
                // smallid 0 keeps the table's own properties, not its columns'. Only the first row
                // read is used, and the result stays null when no row is found.
                string sql =
                    @"select value from dbo.sysproperties where id = (select id from sysobjects where name=@tableName) and smallid = 0 ";

                using (SqlConnection conn = (SqlConnection)GetConnection())
                {
                    conn.Open();
                    conn.ChangeDatabase(databaseName);
                    SqlCommand cmd = new SqlCommand(sql, conn);
                    cmd.Parameters.AddWithValue("@tableName", (object)tableName ?? DBNull.Value);
                    SqlDataReader reader = cmd.ExecuteReader();
                    if (reader.Read())
                    {
                        // The value column holds a sql_variant, which ToString turns into its text
                        // form.
                        description = reader["value"].ToString();
                    }
                    reader.Close();
                }
                return description;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Maps column names to their stored descriptions for one table. The table's id is fetched
        /// first, then its properties are joined to its columns where smallid equals colid.
        /// </summary>
        private IDictionary<string, string> GetColumnDescription(string databaseName, string tableName)
        {
            try
            {
                IDictionary<string, string> list = new Dictionary<string, string>();
                string sql =
                    @"declare @id bigint
select @id = id from sysobjects where name= @tableName
select dbo.syscolumns.name, dbo.sysproperties.value from dbo.sysproperties
left join dbo.syscolumns on
smallid = colid
where dbo.syscolumns.id= @id and dbo.sysproperties.id = @id";

                using (SqlConnection conn = (SqlConnection)GetConnection())
                {
                    conn.Open();
                    conn.ChangeDatabase(databaseName);
                    SqlCommand cmd = new SqlCommand(sql, conn);
                    cmd.Parameters.AddWithValue("@tableName", (object)tableName ?? DBNull.Value);
                    SqlDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        // A column can have several property rows; only the first one read is
                        // kept. The query has no order by, so that row is not fixed.
                        if (!list.ContainsKey(reader["name"].ToString()))
                        {
                            list.Add(reader["name"].ToString(), reader["value"].ToString());
                        }
                    }
                    reader.Close();
                }
                return list;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
