/*
 * Carries one column's description as plain mutable fields behind get/set properties with no
 * checks, so a schema reader fills it property by property and any unset field keeps its default:
 * null strings, Length 0, IsNull false.
 */
namespace Talbero.CodeMaker.Core.Model
{
    /// <summary>
    /// A column of a table or view. ColumnType is the CLR type name (System.Int32, ...).
    /// </summary>
    public class ColumnModal
    {
        private string columnName;
        private string columnType;
        /// <summary>
        /// Set on its own; nothing ties it to the table or dictionary the column is kept under.
        /// </summary>
        private string tableName;
        private string description;
        /// <summary>
        /// Stored as given with no unit or range check; 0 is also what a never-set column reports.
        /// </summary>
        private int length;
        /// <summary>
        /// Defaults to false, so a column whose nullability was never filled in reads as not
        /// nullable.
        /// </summary>
        private bool isNull;
        /// <summary>
        /// Together with referenceColumnName names the referenced column; both stay null when
        /// nothing is set, and nothing keeps them set together.
        /// </summary>
        private string referenceTableName;
        private string referenceColumnName;

        public string ColumnName
        {
            get
            {
                return columnName;
            }
            set
            {
                columnName = value;
            }
        }

        public string ColumnType
        {
            get
            {
                return columnType;
            }
            set
            {
                columnType = value;
            }
        }

        public string TableName
        {
            get
            {
                return tableName;
            }
            set
            {
                tableName = value;
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        public int Length
        {
            get
            {
                return length;
            }
            set
            {
                length = value;
            }
        }

        public bool IsNull
        {
            get
            {
                return isNull;
            }
            set
            {
                isNull = value;
            }
        }

        public string ReferenceTableName
        {
            get
            {
                return referenceTableName;
            }
            set
            {
                referenceTableName = value;
            }
        }

        public string ReferenceColumnName
        {
            get
            {
                return referenceColumnName;
            }
            set
            {
                referenceColumnName = value;
            }
        }
    }
}
