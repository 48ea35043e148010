/*
 * Renders one column of a c:foreach body. The text is split into lines, the tag strings on each
 * line are parsed into tag objects and run against the column, and each tag's text in the builder
 * is replaced by its output.
 */
using System;
using System.Text;
using Talbero.CodeMaker.Core.Template;
using Talbero.CodeMaker.Core.Model;
using Talbero.CodeMaker.Core.Tag;
using Talbero.CodeMaker.Core.Util;
namespace Talbero.CodeMaker.PlugIns.Templates
{
    public class ForeachColumnTemplate:TemplateSupport 
    {
        public override string TemplateName
        {
            get { return "Foreach模板"; }
        }

        public override string ExecuteTemplate(string templatePath, object value, out string fileName)
        {
            throw new NotImplementedException("该模板不支持文件模板");
        }

        public override string ExecuteTemplateContents(string templatePath, string contents, object value, out string fileName)
        {
            try
            {
                fileName = null;
                StringBuilder sbuilder = new StringBuilder(contents);
                string[] lines=StringUtil.SplitString(contents);
                foreach(string line in lines)
                {
                    string[] strs = GetTags(line);
                    foreach(string str in strs)
                    {
                        ITag tag = ParseTag(str);
                        if (tag == null)
                        {
                            sbuilder.Append(str);
                            continue;
                        }
                        string result = tag.Process(str, value);
                        // One empty tag output discards the whole body, and
                        // ForeachTag.ProcessColumn then skips it, so a column filtered out by a
                        // value tag produces no line at all.
                        if (result.Length == 0)
                            return string.Empty;
                        // Replace swaps every copy of the same tag text at once, so a repeated
                        // identical tag is rendered once and later copies find nothing left to
                        // replace.
                        sbuilder=sbuilder.Replace(str,result);
                    }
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
