using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace Talbero.CodeMaker.Stubs.SqlServer
{
    /// <summary>
    /// One database of the stand-in: an in-memory SQLite database built by its data script. The
    /// system catalog (sysobjects, syscolumns, sysforeignkeys, sysproperties, sysdatabases and the
    /// sys_ forms of the sys. views) is a set of temporary views over SQLite's own schema, so it
    /// always shows the tables, views, columns, declared types, NOT NULL and foreign keys that are
    /// there; every object belongs to dbo. Descriptions of tables and columns are the rows that the
    /// data script puts in sysdescriptions (tablename, columnname or NULL for the table, the
    /// property's name, MS_Description unless given, value).
    /// </summary>
    public class Database
    {
        private static readonly string[] m_catalog =
        {
            "CREATE TEMP TABLE sysdatabases (dbid int NOT NULL, name nvarchar(128) NOT NULL)",
            "CREATE TEMP VIEW sys_databases AS SELECT name, dbid AS database_id FROM sysdatabases",
            "CREATE TEMP VIEW sysobjects AS SELECT rowid AS id, name, 1 AS uid, CASE WHEN type = 'view' THEN 'V' WHEN name = 'sysdescriptions' THEN 'S' ELSE 'U' END AS type FROM main.sqlite_master WHERE type IN ('table', 'view') AND name NOT LIKE 'sqlite%'",
            "CREATE TEMP VIEW sys_objects AS SELECT id AS object_id, name, uid AS schema_id, type FROM sysobjects",
            "CREATE TEMP VIEW syscolumns AS SELECT o.id AS id, c.cid + 1 AS colid, c.name AS name, column_length(c.type) AS length, 1 - c.\"notnull\" AS isnullable FROM sysobjects o JOIN pragma_table_info(o.name) c",
            "CREATE TEMP VIEW sysforeignkeys AS SELECT o.id AS fkeyid, r.id AS rkeyid, (SELECT k.colid FROM syscolumns k WHERE k.id = o.id AND k.name = f.\"from\") AS fkey, "
                + "(SELECT c.cid + 1 FROM pragma_table_info(r.name) c WHERE c.name = f.\"to\" OR (f.\"to\" IS NULL AND c.pk = 1)) AS rkey, f.seq + 1 AS keyno "
                + "FROM sysobjects o JOIN pragma_foreign_key_list(o.name) f JOIN sysobjects r ON r.name = f.\"table\" COLLATE NOCASE",
            "CREATE TEMP VIEW sysproperties AS SELECT o.id AS id, coalesce(c.colid, 0) AS smallid, CASE WHEN c.colid IS NULL THEN 3 ELSE 4 END AS type, d.name AS name, d.value AS value "
                + "FROM main.sysdescriptions d JOIN sysobjects o ON o.name = d.tablename LEFT JOIN syscolumns c ON c.id = o.id AND c.name = d.columnname "
                + "WHERE d.columnname IS NULL OR c.colid IS NOT NULL ORDER BY 1, 2, d.rowid",
            "CREATE TEMP VIEW sys_extended_properties AS SELECT 1 AS class, id AS major_id, smallid AS minor_id, name, value FROM sysproperties"
        };

        private readonly SqliteConnection connection;

        public Database(string name, string script)
        {
            Name = name;
            connection = new SqliteConnection("Data Source=:memory:");
            connection.Open();
            connection.CreateFunction<string, int>("column_length", ColumnLength);
            connection.CreateFunction<long, string>("user_name", id => id == 1 ? "dbo" : null);
            connection.CreateFunction<long, string>("schema_name", id => id == 1 ? "dbo" : null);
            Execute("CREATE TABLE sysdescriptions (tablename nvarchar(128) NOT NULL, columnname nvarchar(128) NULL, name nvarchar(128) NOT NULL DEFAULT 'MS_Description', value nvarchar(4000) NOT NULL)", null);
            if (script != null)
            {
                Execute(script, null);
            }
            foreach (string statement in m_catalog)
            {
                Execute(statement, null);
            }
        }

        public string Name { get; }

        /// <summary>
        /// Fills sysdatabases with the databases of the server, master first.
        /// </summary>
        public void SetDatabases(IList<string> names)
        {
            for (int i = 0; i < names.Count; i++)
            {
                Execute("INSERT INTO sysdatabases VALUES (@dbid, @name)", new Dictionary<string, object> { { "@dbid", i + 1 }, { "@name", names[i] } });
            }
        }

        /// <summary>
        /// Runs SQLite SQL with @parameters. A result set's column types come from the declared
        /// types of the table columns; a column that has none (an expression) gets its type from
        /// its values.
        /// </summary>
        public Result Execute(string sql, IDictionary<string, object> parameters)
        {
            lock (connection)
            {
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    foreach (KeyValuePair<string, object> parameter in parameters ?? new Dictionary<string, object>())
                    {
                        command.Parameters.AddWithValue(parameter.Key, parameter.Value ?? DBNull.Value);
                    }
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        Result result = new Result();
                        List<string> declared = new List<string>();
                        DataTable schema = reader.FieldCount > 0 ? reader.GetSchemaTable() : null;
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            result.Columns.Add(reader.GetName(i));
                            declared.Add(DeclaredType(schema.Rows[i]));
                        }
                        while (reader.Read())
                        {
                            object[] row = new object[reader.FieldCount];
                            reader.GetValues(row);
                            result.Rows.Add(row);
                        }
                        for (int i = 0; i < declared.Count; i++)
                        {
                            result.Types.Add(TypeOf(declared[i], result.Rows.Select(row => row[i]).Where(value => !(value is DBNull)).ToList()));
                        }
                        result.RecordsAffected = Math.Max(reader.RecordsAffected, 0);
                        return result;
                    }
                }
            }
        }

        /// <summary>
        /// The type that a table column is declared with, as written in its CREATE TABLE; empty for
        /// an expression and for a column declared without one.
        /// </summary>
        private string DeclaredType(DataRow column)
        {
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT type FROM pragma_table_info(@table, @schema) WHERE name = @column";
                command.Parameters.AddWithValue("@table", column["BaseTableName"]);
                command.Parameters.AddWithValue("@schema", column["BaseSchemaName"]);
                command.Parameters.AddWithValue("@column", column["BaseColumnName"]);
                return command.ExecuteScalar() as string ?? string.Empty;
            }
        }

        /// <summary>
        /// The TDS type of a declared SQL Server type, in any case. A column without one is typed
        /// by its values.
        /// </summary>
        private static string TypeOf(string declared, IList<object> values)
        {
            string name = Regex.Match(declared.ToLowerInvariant(), @"^\s*(\w*)").Groups[1].Value;
            if (name.Length == 0)
            {
                if (values.Count > 0 && values.All(value => value is long))
                {
                    return values.All(value => (long)value >= int.MinValue && (long)value <= int.MaxValue) ? "int" : "bigint";
                }
                return values.Count > 0 && values.All(value => value is long || value is double) ? "float" : "nvarchar";
            }
            if (new[] { "bigint", "smallint", "tinyint", "bit", "real", "float", "decimal", "datetime", "uniqueidentifier" }.Contains(name))
            {
                return name;
            }
            if (name.Contains("int"))
            {
                return "int";
            }
            if (name == "double")
            {
                return "float";
            }
            if (name.Contains("date") || name.Contains("time"))
            {
                return "datetime";
            }
            if (name.Contains("binary") || name == "image")
            {
                return "varbinary";
            }
            return name == "numeric" || name.Contains("money") ? "decimal" : "nvarchar";
        }

        /// <summary>
        /// syscolumns.length: the storage size in bytes of a declared type such as nvarchar(50).
        /// </summary>
        private static int ColumnLength(string declared)
        {
            Match match = Regex.Match((declared ?? string.Empty).ToLowerInvariant(), @"^\s*(\w*)\s*(?:\(\s*(\d+))?");
            int size = match.Groups[2].Success ? int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture) : 0;
            switch (match.Groups[1].Value)
            {
                case "bigint":
                case "float":
                case "datetime":
                case "money":
                    return 8;
                case "int":
                case "real":
                case "smalldatetime":
                    return 4;
                case "smallint":
                    return 2;
                case "bit":
                case "tinyint":
                    return 1;
                case "decimal":
                case "numeric":
                    int precision = size == 0 ? 18 : size;
                    return precision <= 9 ? 5 : precision <= 19 ? 9 : precision <= 28 ? 13 : 17;
                case "nchar":
                case "nvarchar":
                    return size * 2;
                default:
                    return size;
            }
        }
    }
}
