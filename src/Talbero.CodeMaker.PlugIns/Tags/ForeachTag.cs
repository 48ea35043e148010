/*
 * Expands a "c:foreach" block. The opening line's attributes are read into Properties, the body
 * between that line and the closing lines is cut out, and the item attribute picks a loop. For
 * "column", each column of the passed table is rendered through a ForeachColumnTemplate; for
 * "table", each entry of its ExtraTable goes through a ForeachTableTemplate; for "text", the body
 * is rendered times times with no model value. Every rendered piece is followed by a line break,
 * and the column and table loops drop pieces that render to empty text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Talbero.CodeMaker.Core.Model;
using Talbero.CodeMaker.Core.Tag;
using Talbero.CodeMaker.PlugIns.Templates;
using Talbero.CodeMaker.Core.Template;
namespace Talbero.CodeMaker.PlugIns.Tags
{
    /// <summary>
    /// c:foreach item="column/table/text" 
    ///           times=1
    ///           startIndex=0 
    ///           length=100
    /// {
    /// grmgrmr
    /// }
    /// </summary>
    public class ForeachTag : TagSupport
    {
        private const string ATTR_ITEM = "item";
        private const string ATTR_TIMES = "times";
        private const string ATTR_STARTINDEX = "startIndex";
        private const string ATTR_LENGTH = "length";
        /// <summary>
        /// Shared state of the instance: ProcessColumn and ProcessTable write it and ProcessText
        /// reads it.
        /// </summary>
        ITemplate template = null;

        public override string TagName
        {
            get 
            {
                return "c:foreach";
            }
        }

        /// <summary>
        /// Goes straight to ProcessTag with the whole tag text and the model value; the catch
        /// rethrows whatever that raises.
        /// </summary>
        public override string Process(string tagStr, object value)
        {
            try
            {
                return ProcessTag(tagStr, value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public override string ProcessTag(string tagStr, object value)
        {
            try
            {
                // Expects at least an opening line, one body line and closing lines. Fewer than 4
                // lines, as for an empty body, yields nothing.
                string[] lines = tagStr.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

                if (lines.Length < 4)
                    return string.Empty;
                // Only the opening line is parsed for attributes, so item, times, startIndex and
                // length must all sit on that line.
                this.InitProperties(lines[0]);
                string contents = GetTagContents(lines);
                return ProcessProperty(contents, value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Skips the first line and the last two, which are taken as the tag line and the closing
        /// lines. The final Remove strips the trailing newline.
        /// </summary>
        private string GetTagContents(string[] lines)
        {
            try
            {
                StringBuilder sbuilder = new StringBuilder();
                // For a five-element split such as [tag line, a, b, "}", ""], i runs from 1 to 2
                // and the body is "a" and "b".
                for (int i = 1; i < lines.Length - 2; i++)
                {
                    sbuilder.AppendLine(lines[i]);
                }
                sbuilder = sbuilder.Remove(sbuilder.Length - Environment.NewLine.Length, Environment.NewLine.Length);
                return sbuilder.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private string ProcessProperty(string contents, object value)
        {
            try
            {
                string str = string.Empty;
                // With no item attribute, with an unknown item, or when column or table is asked
                // for but value is not a TableModal, the result is empty text.
                if (Properties.ContainsKey(ATTR_ITEM))
                {
                    switch (Properties[ATTR_ITEM])
                    {
                        case "column":
                            if (value is TableModal)
                            {
                                str = ProcessColumn(contents, value as TableModal);
                            }
                            break;
                        case "table":
                            if (value is TableModal)
                            {
                                str = ProcessTable(contents, value as TableModal);
                            }
                            break;
                        // The text loop needs no model value, so it also runs when value is null.
                        case "text":
                            str = ProcessText(contents);
                            break;
                        default:
                            break;
                    }
                }
                return str;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private string ProcessColumn(string contents, TableModal table)
        {
            try
            {
                string fileName = null;
                StringBuilder sbuilder = new StringBuilder();
                this.template = new ForeachColumnTemplate();
                // length is the position after which the loop stops, and startIndex is the 1-based
                // position of the first column rendered, both counted in the order of
                // table.Columns.Values; 0 and 1 both start at the first column.
                int length=table.Columns.Count;
                int startIndex=0;
                if (Properties.ContainsKey(ATTR_LENGTH))
                {
                    // A failed TryParse sets length to 0, so no column is rendered; a failed
                    // startIndex parse leaves 0, which skips nothing.
                    int.TryParse(Properties[ATTR_LENGTH],out length);
                }
                if (Properties.ContainsKey(ATTR_STARTINDEX))
                {
                    int.TryParse(Properties[ATTR_STARTINDEX], out startIndex);
                }
                // Trace with seven columns, startIndex=2 and length=5: the first column gets index
                // 1 and is skipped, columns two to five (index 2 to 5) are rendered, and the next
                // pass stops because index is already 5, giving four columns.
                int index = 0;
                foreach (ColumnModal item in table.Columns.Values)
                {
                    if (index >= length)
                        break;
                    ++index;
                    if (index < startIndex)
                    {
                        continue;
                    }
                    // The column template returns empty text when any tag in the body renders
                    // empty, so such a column is left out entirely rather than written with gaps.
                    string str = this.template.ExecuteTemplateContents(null, contents, item, out fileName);
                    if(str.Length==0)
                        continue;
                    sbuilder.AppendLine(str);
                }
                return sbuilder.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private string ProcessTable(string contents, TableModal table)
        {
            try
            {

                string fileName = null;
                StringBuilder sbuilder = new StringBuilder();
                this.template = new ForeachTableTemplate();
                // Loops over the related tables in ExtraTable, not over the passed table itself;
                // each related table is the model value for the body's tags.
                foreach (TableModal extraTable in table.ExtraTable.Values)
                {
                    string str = this.template.ExecuteTemplateContents(null, contents, extraTable, out fileName);
                   // The table template does not blank a whole body when one tag is empty, so this
                   // only drops bodies that render empty overall.
                   if( str.Length==0)
                       continue;
                    sbuilder.AppendLine(str);
                }
                return sbuilder.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private string ProcessText(string contents)
        {
            try
            {
                string fileName = null;
                StringBuilder sbuilder = new StringBuilder();
                // Convert.ToInt32 throws FormatException on a non-numeric times. Zero or a
                // negative count yields empty text, and a missing attribute renders the body once.
                int times = Properties.ContainsKey(ATTR_TIMES) ? Convert.ToInt32(Properties[ATTR_TIMES]) : 1;
                for (int i = 0; i < times; i++)
                {
                    // Uses whichever template an earlier column or table loop left in the field, or
                    // a table template when no such loop has run on this instance.
                    if (template == null)
                        template = new ForeachTableTemplate();
                    // Passes null as the model, so tags in the body see no column or table; a
                    // value tag then uses a stored variable or writes its lowercased name.
                    string str = template.ExecuteTemplateContents(null, contents, null, out fileName);
                    // Each repetition is appended even when empty, unlike the column and table
                    // loops.
                    sbuilder.AppendLine(str);
                }
                return sbuilder.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
