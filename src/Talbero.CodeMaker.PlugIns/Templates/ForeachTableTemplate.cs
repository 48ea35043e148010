/*
 * Renders a c:foreach body for one related table, or for no model in a text loop. It parses the
 * tags found on each line and replaces each tag's text with what the tag returns for the value.
 */
using System;
using System.Text;
using Talbero.CodeMaker.Core.Template;
using Talbero.CodeMaker.Core.Tag;
using Talbero.CodeMaker.Core.Model;
using Talbero.CodeMaker.Core.Util;
namespace Talbero.CodeMaker.PlugIns.Templates
{
    public class ForeachTableTemplate:TemplateSupport
    {
        public override string TemplateName
        {
            get { return "foreach模板"; }
        }

        public override string ExecuteTemplate(string templatePath, object value, out string fileName)
        {
            throw new Exception("The method or operation is not implemented.");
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
                        // An empty result simply removes the tag text, unlike the column template,
                        // which drops the whole body; every copy of the same tag text is replaced
                        // in one call.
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
