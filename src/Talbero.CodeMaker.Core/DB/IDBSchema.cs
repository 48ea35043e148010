/*
 * Declares the reads a schema source offers, each giving a string-keyed dictionary or a list: all
 * databases, one database's table names, its tables in full or for given names, and one table's
 * columns.
 */
using System.Collections.Generic;
using Talbero.CodeMaker.Core.Model;

namespace Talbero.CodeMaker.Core.DB
{
    /// <summary>
    /// Reads databases, tables and columns from a database server.
    /// </summary>
    public interface IDBSchema
    {
        IDictionary<string, DatabaseModal> GetDatabases();

        IList<string> GetTableNames(string databaseName);

        IDictionary<string, TableModal> GetTables(string databaseName, string[] tableNames);

        IDictionary<string, TableModal> GetTables(string databaseName);

        IDictionary<string, ColumnModal> GetColumns(string databaseName, string tableName);
    }
}
