using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Talbero.CodeMaker.Stubs.SqlServer
{
    /// <summary>
    /// Splits a T-SQL batch into statements and rewrites what SQLite lacks: "top N", and the sys.
    /// and dbo. names of the catalog.
    /// </summary>
    public static class TSql
    {
        private static readonly Regex m_statementStart = new Regex(@"\G\s*(select|declare|use|insert|update|delete|create|drop|alter)\b", RegexOptions.IgnoreCase);
        private static readonly Regex m_top = new Regex(@"\bselect\s+top\s+(\d+)\s+", RegexOptions.IgnoreCase);

        /// <summary>
        /// A statement ends at a semicolon, or at a line break followed by the first word of another
        /// statement, outside parentheses and quotes.
        /// </summary>
        public static IList<string> Split(string batch)
        {
            List<string> statements = new List<string>();
            int depth = 0;
            int start = 0;
            bool quoted = false;
            for (int i = 0; i < batch.Length; i++)
            {
                char c = batch[i];
                if (c == '\'')
                {
                    quoted = !quoted;
                }
                else if (!quoted && c == '(')
                {
                    depth++;
                }
                else if (!quoted && c == ')')
                {
                    depth--;
                }
                else if (!quoted && depth == 0 && (c == ';' || (c == '\n' && m_statementStart.IsMatch(batch, i + 1))))
                {
                    Add(statements, batch.Substring(start, i - start));
                    start = i + 1;
                }
            }
            Add(statements, batch.Substring(start));
            return statements;
        }

        /// <summary>
        /// sys.objects becomes sys_objects, dbo.syscolumns and [dbo].[Orders] lose their dbo, and
        /// "select top N ..." becomes "select ... limit N", the limit closing the (sub)query that
        /// the top opens.
        /// </summary>
        public static string Translate(string statement)
        {
            string sql = Regex.Replace(statement, @"(\bdbo|\[dbo\])\.", string.Empty, RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bsys\.(\w+)", "sys_$1", RegexOptions.IgnoreCase);
            Match top;
            while ((top = m_top.Match(sql)).Success)
            {
                int begin = top.Index + top.Length;
                int end = begin;
                for (int depth = 0; end < sql.Length && (sql[end] != ')' || depth > 0); end++)
                {
                    depth += sql[end] == '(' ? 1 : sql[end] == ')' ? -1 : 0;
                }
                sql = sql.Substring(0, top.Index) + "select " + sql.Substring(begin, end - begin) + " limit " + top.Groups[1].Value + sql.Substring(end);
            }
            return sql;
        }

        private static void Add(List<string> statements, string statement)
        {
            if (statement.Trim().Length > 0)
            {
                statements.Add(statement.Trim());
            }
        }
    }
}
