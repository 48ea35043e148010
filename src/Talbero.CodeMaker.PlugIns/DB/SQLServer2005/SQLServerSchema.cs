/*
 * Reads SQL Server 2005 catalog metadata for code generation: database names, table and view
 * names, table models with descriptions and foreign key links, and column models with type,
 * length, nullability, description and referenced table and column. Each query opens its own
 * connection from the inherited GetConnection and switches with ChangeDatabase, either to master
 * or to the requested database. Object and column names are passed as SqlParameters. GetTables and
 * GetColumns call the private helpers, and each helper opens a further connection. So one
 * GetTables call opens a connection per table for descriptions, on top of its three passes.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Talbero.CodeMaker.Core.DB;
using Talbero.CodeMaker.Core.Model;
using System.Data.Common;

namespace Talbero.CodeMaker.PlugIns.DB.SQLServer2005
{
    /// <summary>
    /// Inherits its connection string and GetConnection from the 2005 SQLServerUtility. It
    /// therefore uses the "mssql2005" entry, or whatever string was set on any instance of that
    /// class.
    /// </summary>
    public class SQLServerSchema:SQLServerUtility,IDBSchema
    {

        #region IDBSchema 成员

        public IDictionary<string,DatabaseModal> GetDatabases()
        {
            try
            {
                IDictionary<string, DatabaseModal> resultSet = new Dictionary<string, DatabaseModal>();
                // Keys are database names, which sys.databases keeps unique, so Add never meets a
                // duplicate key here.
                string sqlQuery = string.Format("select name from sys.databases");
                using (SqlConnection connection = (SqlConnection)GetConnection())
                {
                    connection.Open();
                    connection.ChangeDatabase("master");
                    SqlCommand cmd = new SqlCommand(sqlQuery, connection);
                    SqlDataReader sdr = cmd.ExecuteReader();
                    while(sdr.Read())
                    {
                        DatabaseModal model = new DatabaseModal();
                        model.DatabaseName = sdr[0].ToString();
                        resultSet.Add(model.DatabaseName, model);
                    }
                    sdr.Close();
                }
                return resultSet;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public IList<string> GetTableNames(string databaseName)
        {
            try
            {
                IList<string> resultSet = new List<string>();
                // Type 'V' is a view and 'U' a user table, so system tables are left out, and
                // names come back in ascending order. sysobjects spans every schema, so same-named
                // tables in two schemas both appear.
                string sqlQuery = string.Format("select name from sysobjects where type='V' or type='U' order by name asc");
                using (SqlConnection connection = (SqlConnection)GetConnection())
                {
                    connection.Open();
                    // An unknown database name makes ChangeDatabase throw, and the exception
                    // reaches the caller.
                    connection.ChangeDatabase(databaseName);
                    SqlCommand cmd = new SqlCommand(sqlQuery, connection);
                    SqlDataReader sdr = cmd.ExecuteReader();
                    while(sdr.Read())
                    {
                        resultSet.Add(sdr[0].ToString());
                    }
                    sdr.Close();
                }
                return resultSet;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Runs in three passes over separate connections: load every table and view, then record
        /// which tables reference each one, then fill the referencing column. Only the tables and
        /// views named in tableNames are returned, or all of them when it is null.
        /// </summary>
        public IDictionary<string, TableModal> GetTables(string databaseName, string[] tableNames)
        {
            try
            {
                IDictionary<string, TableModal> resultSet = new Dictionary<string, TableModal>();
                string sqlQuery;
                //表结构
                sqlQuery = "select name from sysobjects where type='V' or type='U' order by name asc";
                using (SqlConnection connection = (SqlConnection)GetConnection())
                {
                    connection.Open();
                    connection.ChangeDatabase(databaseName);
                    SqlCommand cmd = new SqlCommand(sqlQuery, connection);
                    SqlDataReader sdr = cmd.ExecuteReader();
                    // Each table's description costs a separate query on its own connection while
                    // this reader stays open. A table without a description gets null.
                    TableModal model = null;
                    //表描述
                    string tableDescription = null;
                    while(sdr.Read())
                    {
                        model = new TableModal();
                        //表名
                        model.TableName = sdr[0].ToString();
                        model.DatabaseName = databaseName;
                        tableDescription = GetTableDescription(databaseName,model.TableName);
                        //表描述
                        model.TableDescription = tableDescription;
                        // The dictionary is keyed by bare name, so two objects with the same name
                        // in different schemas make Add throw.
                        resultSet.Add(model.TableName, model);
                    }
                    sdr.Close();
                }
                // Finds every table whose foreign key points at @TableName, that is, the tables
                // that reference it. If several objects share that name, the '=' subquery returns
                // more than one id and SQL Server raises an error.
                sqlQuery = "select [name] from sysobjects where [id] in \r\n"
                    +"(select [fkeyid] from sysforeignkeys where [rkeyid] =\r\n"
                    +"(select [id] from sysobjects where [name] = @TableName))";
                //表关系
                using (SqlConnection connection = (SqlConnection)GetConnection())
                {
                    connection.Open();
                    connection.ChangeDatabase(databaseName);
                    SqlCommand cmd = new SqlCommand(sqlQuery, connection);
                    // One command serves all tables, and only the parameter value changes. Each
                    // reader must be closed before the next ExecuteReader on this connection,
                    // because a connection holds one open reader at a time.
                    SqlParameter paramTableName = new SqlParameter("@TableName", SqlDbType.VarChar);
                    cmd.Parameters.Add(paramTableName);
                    SqlDataReader sdr = null;
                    //预处理
                    foreach (TableModal table in resultSet.Values)
                    {
                        // Example: if Order has a foreign key to Customer, the run for Customer
                        // puts an entry for Order in Customer's ExtraTable. The run for Order adds
                        // nothing unless some table points at Order.
                        paramTableName.Value = table.TableName;
                        sdr = cmd.ExecuteReader();
                        //处理所有外键关系
                        while (sdr.Read())
                        {
                            string tableName = sdr["name"].ToString();
                            // The 'in' filter returns each referencing object once, even when it
                            // has several foreign keys to this table, so a name never repeats
                            // within one ExtraTable. A self-referencing table lists itself.
                            table.ExtraTable.Add(tableName, (TableModal)resultSet[tableName].Clone());
                        }
                        sdr.Close();
                    }
                }
                // For a table and one of its referencing tables, returns the referencing table's
                // foreign key column that points at the table. ExecuteScalar keeps only the first
                // row, so with a composite key or several foreign keys to the same table, only one
                // column is kept, in no set order.
                sqlQuery = "select [name] from syscolumns where [id] = \r\n"
                    +"(select [id] from sysobjects where [name] = @ReferenceTable) and [colid] in\r\n"
                        + "(select [fkey] from sysforeignkeys where [fkeyid] =\r\n"
                        + "(select [id] from sysobjects where [name] = @ReferenceTable) and [rkeyid] = \r\n"
                        + "(select [id] from sysobjects where [name] = @TableName))";
                //读取所有关系外键
                using (SqlConnection connection = (SqlConnection)GetConnection())
                {
                    connection.Open();
                    connection.ChangeDatabase(databaseName);
                    SqlParameter paramReferenceTable = new SqlParameter("@ReferenceTable", SqlDbType.VarChar);
                    SqlParameter paramTableName = new SqlParameter("@TableName", SqlDbType.VarChar);
                    SqlCommand cmd = new SqlCommand(sqlQuery, connection);
                    cmd.Parameters.Add(paramReferenceTable);
                    cmd.Parameters.Add(paramTableName);
                    string[] tables = new string[resultSet.Count];
                    resultSet.Keys.CopyTo(tables, 0);
                    foreach (string table in tables)
                    {
                        TableModal currentModel = resultSet[table];
                        //如果没有关系表则跳过
                        if (currentModel.ExtraTable.Count == 0)
                        {
                            continue;
                        }
                        // Example: for Customer, whose ExtraTable holds Order, @TableName is
                        // Customer and @ReferenceTable is Order. The query returns Order's key
                        // column, say CustomerId, which is stored as Customer's
                        // ExtraTable["Order"].ReferenceColumnName.
                        cmd.Parameters["@TableName"].Value = table;
                        string[] referenceTables = new string[currentModel.ExtraTable.Count];
                        currentModel.ExtraTable.Keys.CopyTo(referenceTables, 0);
                        foreach (string referenceTable in referenceTables)
                        {
                            cmd.Parameters["@ReferenceTable"].Value = referenceTable;
                            object columnName = cmd.ExecuteScalar();
                            // A null scalar, meaning no matching column, leaves
                            // ReferenceColumnName as it was.
                            if(columnName != null)
                            {
                                currentModel.ExtraTable[referenceTable].ReferenceColumnName = columnName.ToString();
                            }
                        }
                    }
                    connection.Close();
                }
                // Filtering runs after all three passes, so a short list costs as much as the full
                // set. A referencing table outside the list still shows up inside a listed table's
                // ExtraTable. Names match with ordinal, case-sensitive string equality, and an
                // empty array gives an empty result.
                if (tableNames != null)
                    resultSet = resultSet.Where(item => tableNames.Contains(item.Key)).ToDictionary(item => item.Key, item => item.Value);
                return resultSet;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Keyed by column name. Each result column is matched by name to its colid, the key of the
        /// lookup maps, since a dropped column leaves a gap in the colids.
        /// </summary>
        public IDictionary<string, ColumnModal> GetColumns(string databaseName, string tableName)
        {
            try
            {
                // Keyed by column name; a single table's select * never yields a repeated name, so
                // Add does not collide.
                IDictionary<string, ColumnModal> columns = new Dictionary<string, ColumnModal>();
                //设置数据集约束
                DataTable schemaTable = new DataTable();
                // "top 0" returns no rows but still yields the column names and CLR types. The table
                // is named with its schema; "]" is doubled so each name stays inside its brackets.
                string sqlQuery = "select top 0 * from [{0}].[{1}]";
                using (SqlConnection connection = (SqlConnection)GetConnection())
                {
                    connection.Open();
                    connection.ChangeDatabase(databaseName);
                    // When objects with this name exist in several schemas, only the first
                    // returned schema is used.
                    SqlCommand cmdSchema = new SqlCommand("select schema_name(schema_id) from sys.objects where [name] = @TableName", connection);
                    cmdSchema.Parameters.AddWithValue("@TableName", (object)tableName ?? DBNull.Value);
                    // Example: table "a]b" in schema dbo gives "select top 0 * from [dbo].[a]]b]".
                    sqlQuery = string.Format(sqlQuery, Convert.ToString(cmdSchema.ExecuteScalar()).Replace("]", "]]"), tableName.Replace("]", "]]"));
                    SqlDataAdapter dataAdapter = new SqlDataAdapter(sqlQuery, connection);
                    // Fill creates one DataColumn per result column, in select order, and those
                    // drive the column loop below.
                    dataAdapter.Fill(schemaTable);
                }
                //列的描述信息
                IDictionary<int, string> columnDescriptions = GetColumnDescription(databaseName, tableName);
                using (SqlConnection connection = (SqlConnection)GetConnection())
                {
                    //获得引用表信息、引用列
                    sqlQuery = "select [name] from sysobjects where [id] = \r\n"
                        +"(select top 1 [rkeyid] from sysforeignkeys where [fkeyid] =\r\n"
                        +"(select [id] from sysobjects where [name] = @TableName) and [fkey] = \r\n"
                        +"(select [colid] from syscolumns where [name] = @ColumnName and [id] = \r\n"
                        +"(select [id] from sysobjects where [name] = @TableName)))";
                    connection.Open();
                    connection.ChangeDatabase(databaseName);
                    SqlCommand cmdReferenceTable = new SqlCommand(sqlQuery, connection);
                    SqlParameter paramTable = new SqlParameter("@TableName", SqlDbType.VarChar);
                    paramTable.Value = tableName;
                    SqlParameter paramColumn = new SqlParameter("@ColumnName", SqlDbType.VarChar);
                    cmdReferenceTable.Parameters.Add(paramTable);
                    cmdReferenceTable.Parameters.Add(paramColumn);

                    //获取引用列信息
                    sqlQuery = "select [name] from syscolumns where [colid] = \r\n"
                        +"(select top 1 [rkey] from sysforeignkeys where [fkeyid] =\r\n"
                        +"(select [id] from sysobjects where [name] = @TableName) and [fkey] = \r\n"
                        +"(select [colid] from syscolumns where [name] = @ColumnName and [id] = \r\n"
                        +"(select [id] from sysobjects where [name] = @TableName)))\r\n"
                        +"and\r\n"
                        +"[id] = \r\n"
                        +"(select top 1 [rkeyid] from sysforeignkeys where fkeyid =\r\n"
                        +"(select [id] from sysobjects where [name] = @TableName) and [fkey] = \r\n"
                        +"(select [colid] from syscolumns where [name] = @ColumnName and [id] = \r\n"
                        +"(select [id] from sysobjects where [name] = @TableName)))";
                    SqlCommand cmdReferenceColumn = new SqlCommand(sqlQuery, connection);
                    // This command needs its own parameter objects, because a SqlParameter can
                    // belong to only one parameter collection.
                    SqlParameter paramReferenceTable = new SqlParameter("@TableName", SqlDbType.VarChar);
                    paramReferenceTable.Value = tableName;
                    SqlParameter paramReferenceColumn = new SqlParameter("@ColumnName", SqlDbType.VarChar);
                    cmdReferenceColumn.Parameters.Add(paramReferenceTable);
                    cmdReferenceColumn.Parameters.Add(paramReferenceColumn);

                    IDictionary<int, ColumnModal> columnLengthAndIsNull = GetColumnLengthAndIsNull(databaseName, tableName);

                    //开始处理数据集的列
                    foreach (DataColumn dc in schemaTable.Columns)
                    {
                        // Each ColumnModal merges three sources: the schema table for name and
                        // type, the syscolumns map for length and nullability, and the extended
                        // properties for the description.
                        ColumnModal column = new ColumnModal();
                        //列属性
                        column.ColumnName = dc.ColumnName;
                        // ColumnType is the CLR type name from the schema table, such as
                        // "System.Int32", not the SQL type name.
                        column.ColumnType = dc.DataType.ToString();
                        column.TableName = tableName;
                        // First throws InvalidOperationException if no syscolumns entry carries
                        // exactly this name.
                        int columnId = columnLengthAndIsNull.First(item => item.Value.ColumnName == dc.ColumnName).Key;
                        // A column without a description gets an empty string here, whereas
                        // GetTableDescription returns null.
                        column.Description = columnDescriptions.ContainsKey(columnId) ? columnDescriptions[columnId] : string.Empty;
                        //len值与默认空值
                        column.Length = columnLengthAndIsNull[columnId].Length;
                        column.IsNull = columnLengthAndIsNull[columnId].IsNull;

                        //提取引用关系
                        cmdReferenceTable.Parameters["@ColumnName"].Value = column.ColumnName;
                        object referenceTableName = cmdReferenceTable.ExecuteScalar();
                        // Null from ExecuteScalar means the column has no foreign key, and the
                        // reference stays null.
                        column.ReferenceTableName = referenceTableName == null ? null : referenceTableName.ToString();
                        cmdReferenceColumn.Parameters["@ColumnName"].Value = column.ColumnName;
                        object referenceColumnName = cmdReferenceColumn.ExecuteScalar();
                        column.ReferenceColumnName = referenceColumnName == null ? null : referenceColumnName.ToString();
                        columns.Add(column.ColumnName, column);
                    }
                }
                return columns;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Maps minor_id to description. minor_id 0 is the table's own property, which shares the
        /// key space with column ids starting at 1. When a column carries several properties, the
        /// first row read is kept.
        /// </summary>
        private IDictionary<int, string> GetColumnDescription(string databaseName, string tableName)
        {
            try
            {
                IDictionary<int, string> columnDescriptions = new Dictionary<int, string>();
                // No filter on property name, so any extended property on the table or its columns
                // (class 1, not an index or parameter) counts as a description.
                string sqlQuery = "select minor_id,value from sys.extended_properties "
                    + "where class = 1 and major_id = (select object_id from sys.objects where [name]=@TableName )";
                using (SqlConnection connection = (SqlConnection)GetConnection())
                {
                    connection.Open();
                    connection.ChangeDatabase(databaseName);
                    SqlCommand cmd = new SqlCommand(sqlQuery, connection);
                    SqlParameter paramTableName = new SqlParameter("@TableName", SqlDbType.NVarChar);
                    paramTableName.Value = (object)tableName ?? DBNull.Value;
                    cmd.Parameters.Add(paramTableName);
                    SqlDataReader sdr = cmd.ExecuteReader();
                    while (sdr.Read())
                    {
                        // The plain (int) cast works because minor_id is an int column. value is
                        // sql_variant and becomes text through ToString.
                        if (!columnDescriptions.ContainsKey((int)sdr["minor_id"]))
                            columnDescriptions.Add((int)sdr["minor_id"], sdr["value"].ToString());
                    }
                    sdr.Close();
                }
                return columnDescriptions;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Maps colid to a ColumnModal carrying only ColumnName, Length and IsNull.
        /// </summary>
        private IDictionary<int, ColumnModal> GetColumnLengthAndIsNull(string databaseName, string tableName)
        {
            try
            {
                IDictionary<int, ColumnModal> columnLengthAndIsNull = new Dictionary<int, ColumnModal>();
                //len值
                string sqlQuery = "select [colId],[name],[length], [isnullable] from syscolumns where [id] = \r\n"
                    + "(select [id] from sysobjects where [name] = @TableName)";
                using (SqlConnection connection = (SqlConnection)GetConnection())
                {
                    connection.Open();
                    connection.ChangeDatabase(databaseName);
                    SqlCommand cmd = new SqlCommand(sqlQuery, connection);
                    SqlParameter paramTableName = new SqlParameter("@TableName", SqlDbType.NVarChar);
                    paramTableName.Value = (object)tableName ?? DBNull.Value;
                    cmd.Parameters.Add(paramTableName);
                    SqlDataReader sdr = cmd.ExecuteReader();
                    while (sdr.Read())
                    {
                        // colid and length arrive as smallint, so they are read through Convert,
                        // since an (int) unbox of a boxed short would throw.
                        int columnId = Convert.ToInt32(sdr["colId"]);
                        ColumnModal model = new ColumnModal();
                        model.ColumnName = sdr["name"].ToString();
                        model.Length = Convert.ToInt32(sdr["length"]);
                        // IsNull is true for a nullable column, whose isnullable is 1.
                        model.IsNull = Convert.ToInt32(sdr["isnullable"]) != 0;
                        // colid is unique within one table's id, so Add does not collide.
                        columnLengthAndIsNull.Add(columnId, model);
                    }
                    sdr.Close();
                }
                return columnLengthAndIsNull;
            }
            catch(Exception e)
            {
                throw e;
            }
        }

        private string GetTableDescription(string databaseName, string tableName)
        {
            try
            {
                string tableDescription = null;
                // minor_id 0 selects the object's own property. With neither a class nor a
                // property-name filter, the first property read is taken when the table has
                // several.
                string sqlQuery = "select minor_id,value from sys.extended_properties"
                    + " where major_id = (select object_id from sys.objects where [name]=@TableName ) and minor_id = 0 ";
                using (SqlConnection connection = (SqlConnection)GetConnection())
                {
                    connection.Open();
                    connection.ChangeDatabase(databaseName);
                    SqlCommand cmd = new SqlCommand(sqlQuery, connection);
                    SqlParameter paramTableName = new SqlParameter("@TableName", SqlDbType.NVarChar);
                    paramTableName.Value = (object)tableName ?? DBNull.Value;
                    cmd.Parameters.Add(paramTableName);
                    SqlDataReader sdr = cmd.ExecuteReader();
                    // Only the first row is read, and with no property the result stays null.
                    if (sdr.Read())
                    {
                        tableDescription = sdr["value"].ToString();
                    }
                    sdr.Close();
                }
                return tableDescription;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #endregion

        #region IDBSchema 成员

        public IDictionary<string, TableModal> GetTables(string databaseName)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
