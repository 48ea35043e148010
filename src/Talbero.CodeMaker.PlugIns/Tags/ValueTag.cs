/*
 * Resolves the text for a c:value tag in one of two ways. If a variable is stored under key in
 * CacheContainers.Variables, that variable is used. Otherwise the name attribute is applied to the
 * model value: a column property for a ColumnModal, a table property for a TableModal, or the
 * lowercased name itself for anything else. Three lazily built dictionaries map attribute and
 * property names to handlers, and all handlers write into one shared StringBuilder, so each step
 * edits the previous step's result. An empty lookup returns empty text, which a column loop treats
 * as a reason to drop the whole row.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Talbero.CodeMaker.Core.Tag;
using Talbero.CodeMaker.Core.Model;
using Talbero.CodeMaker.Core.DB.DataTypeSupport;
using Talbero.CodeMaker.PlugIns.Util;

namespace Talbero.CodeMaker.PlugIns.Tags
{
    /// <summary>
    /// Renders a single value for the "c:value" tag: a stored variable or a column/table property,
    /// then applies length, replace, rule, prefix and suffix in that order.
    /// </summary>
    public class ValueTag : TagSupport
    {
        /// <summary>
        /// Holds the post-processing steps, keyed by attribute name, and the case rules, keyed by
        /// rule value, so ProcessRules can look a rule up in the same table.
        /// </summary>
        private IDictionary<string, ProcessHandler<object>> dicProcessProperties = null;
        private IDictionary<string, ProcessHandler<ColumnModal>> dicProcessColumn = null;
        private IDictionary<string, ProcessHandler<TableModal>> dicProcessTable = null;

        /// <summary>
        /// Every handler appends to or rewrites the builder in place; none of them returns text.
        /// </summary>
        public delegate void ProcessHandler<T>(StringBuilder sb, T value);

        private const string ATTR_NAME = "name";
        private const string ATTR_TYPE = "type";
        private const string ATTR_KEY = "key";
        private const string ATTR_RULE = "rule";
        private const string ATTR_PREFIX = "prefix";
        private const string ATTR_SUFFIX = "suffix";
        private const string ATTR_LENGTH = "length";
        private const string ATTR_REPLACE = "replace";

        private const string VALUE_BASIC = "basic";
        private const string VALUE_REFERENCE = "reference";
        private const string VALUE_ORIGINAL = "original";
        private const string VALUE_RULE_UPPER = "upper";
        private const string VALUE_RULE_LOWER = "lower";
        private const string VALUE_RULE_CAMEL = "camel";
        private const string VALUE_RULE_PASCAL = "pascal";

        private const string VALUE_COLUMN_COLUMNNAME = "columnname";
        private const string VALUE_COLUMN_COLUMNTYPE = "columntype";
        private const string VALUE_COLUMN_COLUMNDESCRIPTION = "columndescription";
        private const string VALUE_COLUMN_REFERENCETABLENAME = "referencetablename";
        private const string VALUE_COLUMN_COLUMNLENGTH = "columnlength";
        private const string VALUE_COLUMN_TABLENAME = "tablename";

        private const string VALUE_TABLE_TABLENAME = "tablename";
        private const string VALUE_TABLE_TABLEDESCRIPTION = "tabledescription";
        private const string VALUE_TABLE_REFERENCECOLUMN = "referencecolumn";
        public IDictionary<string, ProcessHandler<object>> DicProcessProperties
        {
            get
            {
                if (dicProcessProperties == null)
                {
                    dicProcessProperties = new Dictionary<string, ProcessHandler<object>>();
                    dicProcessProperties.Add(ATTR_PREFIX, new ProcessHandler<object>(this.ProcessPrefix));
                    dicProcessProperties.Add(ATTR_SUFFIX, new ProcessHandler<object>(this.ProcessSuffix));
                    dicProcessProperties.Add(ATTR_LENGTH, new ProcessHandler<object>(this.ProcessLength));
                    dicProcessProperties.Add(ATTR_REPLACE, new ProcessHandler<object>(this.ProcessReplace));
                    dicProcessProperties.Add(ATTR_RULE, new ProcessHandler<object>(this.ProcessRules));

                    dicProcessProperties.Add(VALUE_RULE_UPPER, new ProcessHandler<object>(this.ProcessRulesUpper));
                    dicProcessProperties.Add(VALUE_RULE_LOWER, new ProcessHandler<object>(this.ProcessRulesLower));
                    dicProcessProperties.Add(VALUE_RULE_CAMEL, new ProcessHandler<object>(this.ProcessRulesCamel));
                    dicProcessProperties.Add(VALUE_RULE_PASCAL, new ProcessHandler<object>(this.ProcessRulesPascal));
                }
                return dicProcessProperties;
            }
        }
        /// <summary>
        /// Keys are lowercase because ProcessPropertyName lowercases the name attribute before the
        /// lookup.
        /// </summary>
        public IDictionary<string, ProcessHandler<ColumnModal>> DicProcessColumn
        {
            get
            {
                if (dicProcessColumn == null)
                {
                    dicProcessColumn = new Dictionary<string, ProcessHandler<ColumnModal>>();
                    dicProcessColumn.Add(VALUE_COLUMN_COLUMNNAME, new ProcessHandler<ColumnModal>(this.ProcessColumnName));
                    dicProcessColumn.Add(VALUE_COLUMN_COLUMNTYPE, new ProcessHandler<ColumnModal>(this.ProcessColumnType));
                    dicProcessColumn.Add(VALUE_COLUMN_COLUMNDESCRIPTION, new ProcessHandler<ColumnModal>(this.ProcessColumnDescription));
                    dicProcessColumn.Add(VALUE_COLUMN_TABLENAME, new ProcessHandler<ColumnModal>(this.ProcessColumnTableName));
                    dicProcessColumn.Add(VALUE_COLUMN_REFERENCETABLENAME, new ProcessHandler<ColumnModal>(this.ProcessColumnReferenceTableName));
                    dicProcessColumn.Add(VALUE_COLUMN_COLUMNLENGTH, new ProcessHandler<ColumnModal>(this.ProcessColumnLength));

                }
                return dicProcessColumn;
            }
        }
        /// <summary>
        /// tablename is a key both here and in the column table; which handler runs depends only on
        /// whether the value is a ColumnModal or a TableModal.
        /// </summary>
        public IDictionary<string, ProcessHandler<TableModal>> DicProcessTable
        {
            get
            {
                if (dicProcessTable == null)
                {
                    dicProcessTable = new Dictionary<string, ProcessHandler<TableModal>>();
                    dicProcessTable.Add(VALUE_TABLE_TABLENAME, new ProcessHandler<TableModal>(this.ProcessTableName));
                    dicProcessTable.Add(VALUE_TABLE_TABLEDESCRIPTION, new ProcessHandler<TableModal>(this.ProcessTableDescription));
                    dicProcessTable.Add(VALUE_TABLE_REFERENCECOLUMN, new ProcessHandler<TableModal>(this.ProcessTableReferenceColumn));
                }
                return dicProcessTable;
            }
        }
        public override string TagName
        {
            get 
            {
                return "c:value";
            }
        }

        public override string ProcessTag(string tagStr, object value)
        {
            try
            {
                return ProcessProperty(value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private string ProcessProperty(object value)
        {
            try
            {
                StringBuilder sbuilder = new StringBuilder();

                // A stored variable wins over name: if key="ns" has been stored, name is ignored.
                // If key is given but nothing is stored under it, name is used instead.
                if (Properties.ContainsKey(ATTR_KEY) && CacheContainers.Variables.ContainsKey(Properties[ATTR_KEY]))
                {
                    sbuilder.Append(CacheContainers.Variables[Properties[ATTR_KEY]]);
                }
                else
                {
                    if (Properties.ContainsKey(ATTR_NAME))
                        ProcessPropertyName(sbuilder, value);
                }

                // Skipping these steps on an empty result keeps prefix and suffix off values that
                // produced nothing, so the result stays empty for the caller to act on.
                if (sbuilder.Length > 0)
                {
                    // Order matters: truncation, replacement and the case rule act on the bare value
                    // before prefix and suffix are added, so they never cut or rewrite the added text.
                    if (Properties.ContainsKey(ATTR_LENGTH) && DicProcessProperties.ContainsKey(ATTR_LENGTH))
                        DicProcessProperties[ATTR_LENGTH](sbuilder, value);
                    if (Properties.ContainsKey(ATTR_REPLACE) && DicProcessProperties.ContainsKey(ATTR_REPLACE))
                        DicProcessProperties[ATTR_REPLACE](sbuilder, value);
                    if (Properties.ContainsKey(ATTR_RULE) && DicProcessProperties.ContainsKey(ATTR_RULE))
                        DicProcessProperties[ATTR_RULE](sbuilder, value);
                    if (Properties.ContainsKey(ATTR_PREFIX) && DicProcessProperties.ContainsKey(ATTR_PREFIX))
                        DicProcessProperties[ATTR_PREFIX](sbuilder, value);
                    if (Properties.ContainsKey(ATTR_SUFFIX) && DicProcessProperties.ContainsKey(ATTR_SUFFIX))
                        DicProcessProperties[ATTR_SUFFIX](sbuilder, value);
                }
                return sbuilder.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void ProcessPropertyName(StringBuilder sb, object value)
        {
            try
            {
                if (!Properties.ContainsKey(ATTR_NAME))
                    return;
                // For a column or table, an unknown name throws KeyNotFoundException from the
                // dictionary indexer, and the catch passes it on to the caller.
                string propertyName = Properties[ATTR_NAME].ToLower();
                if (value is ColumnModal)
                {
                    DicProcessColumn[propertyName](sb, value as ColumnModal);
                }
                else if (value is TableModal)
                {
                    DicProcessTable[propertyName](sb, value as TableModal);
                }
                else
                {
                    // With no model, as inside a foreach text loop, the lowercased name itself
                    // becomes the value, so name="MyName" gives "myname".
                    sb.Append(propertyName);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void ProcessPrefix(StringBuilder sb, object value)
        {
            try
            {
                if (Properties.ContainsKey(ATTR_PREFIX))
                {
                    sb.Insert(0, Properties[ATTR_PREFIX]);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void ProcessSuffix(StringBuilder sb, object value)
        {
            try
            {
                if (Properties.ContainsKey(ATTR_SUFFIX))
                {
                    sb.Append(Properties[ATTR_SUFFIX]);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Length is added to the current size, so only a negative number shortens: "OrderId" with
        /// length=-2 leaves "Order". A non-numeric or positive value, or one that would cut more than
        /// the whole text, does nothing.
        /// </summary>
        private void ProcessLength(StringBuilder sb, object value)
        {
            try
            {
                if (Properties.ContainsKey(ATTR_LENGTH) && sb.Length > 0)
                {
                    int length = 0;
                    if (int.TryParse(Properties[ATTR_LENGTH], out length))
                    {
                        length = sb.Length + length;
                        if (length >= 0 && length < sb.Length)
                            sb.Remove(length, sb.Length - length);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void ProcessReplace(StringBuilder sb, object value)
        {
            try
            {
                if (Properties.ContainsKey(ATTR_REPLACE))
                {
                    // Pairs are separated by ';' and each pair is old,new. For example,
                    // replace="_,;Id,ID" turns "Order_Id" into "OrderId" and then into "OrderID".
                    // A pair that does not split into exactly two parts is ignored, and an empty
                    // old part makes StringBuilder.Replace throw ArgumentException.
                    string[] lines = Properties[ATTR_REPLACE].Split(new char[] { ';' });
                    foreach (string line in lines)
                    {
                        string[] contents = line.Split(new char[] { ',' });
                        if (contents.Length == 2)
                        {
                            sb.Replace(contents[0], contents[1]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void ProcessRules(StringBuilder sb, object value)
        {

            try
            {
                if (Properties.ContainsKey(ATTR_RULE))
                {
                    string rule = Properties[ATTR_RULE];
                    // This reads the field directly; it is already filled because this handler is
                    // reached only through the DicProcessProperties getter. The rule must match a
                    // key exactly, for example rule="camel", because the default string comparer
                    // of the dictionary is case-sensitive.
                    if (dicProcessProperties.ContainsKey(rule))
                        DicProcessProperties[rule](sb, value);
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// ToUpper and ToLower without arguments use the current culture, so culture-specific
        /// letters can map differently on different machines.
        /// </summary>
        private void ProcessRulesUpper(StringBuilder sb, object value)
        {
            string str = sb.ToString().ToUpper();
            sb.Remove(0, sb.Length); sb.Append(str);
        }
        private void ProcessRulesLower(StringBuilder sb, object value)
        {
            string str = sb.ToString().ToLower();
            sb.Remove(0, sb.Length); sb.Append(str);
        }
        /// <summary>
        /// Only the first character changes: "OrderId" becomes "orderId" and "ORDER_ID" becomes
        /// "oRDER_ID". str[0] needs a non-empty builder.
        /// </summary>
        private void ProcessRulesCamel(StringBuilder sb, object value)
        {
            string str = sb.ToString();
            string first = str[0].ToString().ToLower();
            str = str.Remove(0, 1).Insert(0, first);
            sb.Remove(0, sb.Length); sb.Append(str);
        }
        /// <summary>
        /// The mirror of camel: "orderId" becomes "OrderId", and the rest is left as it is.
        /// </summary>
        private void ProcessRulesPascal(StringBuilder sb, object value)
        {
            string str = sb.ToString();
            string first = str[0].ToString().ToUpper();
            str = str.Remove(0, 1).Insert(0, first);
            sb.Remove(0, sb.Length); sb.Append(str);
        }
        private void ProcessColumnName(StringBuilder sb, ColumnModal value)
        {
            try
            {
                // type=basic writes the name only for columns without a reference table, and
                // type=reference writes the referenced column's name only when one is set. Any
                // other type writes nothing and leaves the value empty. With no type attribute,
                // the column name is always written.
                if (Properties.ContainsKey(ATTR_TYPE))
                {
                    if (Properties[ATTR_TYPE] == VALUE_BASIC)
                    {
                        if (value.ReferenceTableName == null)
                        {
                            sb.Append(value.ColumnName);
                        }
                    }
                    else if (Properties[ATTR_TYPE] == VALUE_REFERENCE)
                    {
                        if (value.ReferenceColumnName != null)
                        {
                            sb.Append(value.ReferenceColumnName);
                        }
                    }
                }
                else
                {
                    sb.Append(value.ColumnName);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Maps the database type through UseDataType.DataTypes where an entry exists, otherwise
        /// uses the raw type; type="original" always writes the raw type.
        /// </summary>
        private void ProcessColumnType(StringBuilder sb, ColumnModal value)
        {
            try
            {
                if (Properties.ContainsKey(ATTR_TYPE))
                {
                    if (Properties[ATTR_TYPE] == VALUE_BASIC)
                    {
                        if (value.ReferenceTableName == null)
                        {
                            string dataType = UseDataType.DataTypes.ContainsKey(value.ColumnType) ? UseDataType.DataTypes[value.ColumnType] : value.ColumnType;
                            sb.Append(dataType);
                        }
                    }
                    else if (Properties[ATTR_TYPE] == VALUE_REFERENCE)
                    {
                        // type=reference writes the referenced table name in place of a type, and
                        // only for columns that have one, while basic writes nothing for those
                        // columns; a template can pair the two to handle plain and referencing
                        // columns separately.
                        if (value.ReferenceTableName != null)
                        {
                            sb.Append(value.ReferenceTableName);
                        }
                    }
                    else if (Properties[ATTR_TYPE] == VALUE_ORIGINAL)
                    {
                        sb.Append(value.ColumnType);
                    }
                }
                else
                {
                    string dataType = UseDataType.DataTypes.ContainsKey(value.ColumnType) ? UseDataType.DataTypes[value.ColumnType] : value.ColumnType;
                    sb.Append(dataType);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void ProcessColumnDescription(StringBuilder sb, ColumnModal value)
        {
            try
            {
                // An empty description is written as a fixed placeholder instead of nothing, which
                // also keeps the result non-empty so a column loop does not drop the row.
                sb.Append(value.Description.Length == 0 ? "未知" : value.Description);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void ProcessColumnReferenceTableName(StringBuilder sb, ColumnModal value)
        {
            // Appending a null ReferenceTableName adds nothing, so the tag renders empty for
            // columns without a reference.
            sb.Append(value.ReferenceTableName);
        }
        private void ProcessColumnLength(StringBuilder sb, ColumnModal value)
        {
            sb.Append(value.Length);
        }
        private void ProcessColumnTableName(StringBuilder sb, ColumnModal value)
        {
            sb.Append(value.TableName);
        }
        private void ProcessTableName(StringBuilder sb, TableModal value)
        {
            sb.Append(value.TableName);
        }
        private void ProcessTableDescription(StringBuilder sb, TableModal value)
        {
            sb.Append(value.TableDescription);
        }
        private void ProcessTableReferenceColumn(StringBuilder sb, TableModal value)
        {
            // As with the column reference, a null value appends nothing and the tag renders
            // empty.
            sb.Append(value.ReferenceColumnName);
        }
    }
}
