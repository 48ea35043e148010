using System.Collections.Generic;

namespace Talbero.CodeMaker.Stubs.SqlServer
{
    /// <summary>
    /// What one statement gave: a result set (column names, their TDS types, rows), or the number
    /// of rows it changed.
    /// </summary>
    public class Result
    {
        public List<string> Columns { get; } = new List<string>();

        /// <summary>
        /// int, bigint, smallint, tinyint, bit, real, float, datetime, decimal, uniqueidentifier,
        /// varbinary or nvarchar.
        /// </summary>
        public List<string> Types { get; } = new List<string>();

        public List<object[]> Rows { get; } = new List<object[]>();

        public int RecordsAffected { get; set; }
    }
}
