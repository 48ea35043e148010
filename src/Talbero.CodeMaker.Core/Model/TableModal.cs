using System;
using System.Collections.Generic;

namespace Talbero.CodeMaker.Core.Model
{
    /// <summary>
    /// A table or view. Columns is filled by the host from the schema reader's GetColumns;
    /// ExtraTable holds the tables whose foreign keys point at this one, each with the referencing
    /// column in ReferenceColumnName.
    /// </summary>
    public class TableModal : ICloneable
    {
        private string tableName;
        private string databaseName;
        private string tableDescription;
        private string referenceColumnName;
        private IDictionary<string, ColumnModal> columns = new Dictionary<string, ColumnModal>();
        private IDictionary<string, TableModal> extraTable = new Dictionary<string, TableModal>();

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

        public string DatabaseName
        {
            get
            {
                return databaseName;
            }
            set
            {
                databaseName = value;
            }
        }

        public string TableDescription
        {
            get
            {
                return tableDescription;
            }
            set
            {
                tableDescription = value;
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

        public IDictionary<string, ColumnModal> Columns
        {
            get
            {
                return columns;
            }
            set
            {
                columns = value;
            }
        }

        public IDictionary<string, TableModal> ExtraTable
        {
            get
            {
                return extraTable;
            }
            set
            {
                extraTable = value;
            }
        }

        /// <summary>
        /// A shallow copy: the copy's own fields can change, its dictionaries are shared.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
