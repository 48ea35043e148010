using System.Collections.Generic;

namespace Talbero.CodeMaker.Core.DB.DataTypeSupport
{
    /// <summary>
    /// Maps a column's CLR type name, as the schema readers store it, to the C# type written into
    /// generated code.
    /// </summary>
    public class UseDataType
    {
        private static IDictionary<string, string> m_dataTypes = new Dictionary<string, string>
        {
            { "System.Boolean", "bool" },
            { "System.Byte", "byte" },
            { "System.Int16", "short" },
            { "System.Int32", "int" },
            { "System.Int64", "long" },
            { "System.Single", "float" },
            { "System.Double", "double" },
            { "System.Decimal", "decimal" },
            { "System.String", "string" },
            { "System.DateTime", "DateTime" },
            { "System.Guid", "Guid" },
            { "System.Byte[]", "byte[]" },
            { "System.Object", "object" }
        };

        public static IDictionary<string, string> DataTypes
        {
            get
            {
                return m_dataTypes;
            }
        }
    }
}
