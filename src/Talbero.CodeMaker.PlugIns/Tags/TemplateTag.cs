/*
 * Writes the generated-file header for a "c:template" tag. The type attribute, lowercased, selects
 * a handler from DicTemplates, and that handler writes a comment block into a builder; the block
 * replaces the tag. "csfile" writes a block of // lines, and "xml" wraps the same lines in an XML
 * comment. Name, author and version lines appear only for the attributes that are present, and a
 * missing or unrecognised type yields empty text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Talbero.CodeMaker.Core.Tag;
namespace Talbero.CodeMaker.PlugIns.Tags
{
    /// <summary>
    /// c:template name="" author="" version="" type="csfile/xml"
    /// </summary>
    public class TemplateTag : TagSupport
    {
        /// <summary>
        /// Handlers write into the caller's builder instead of returning text, so ProcessTag
        /// returns whatever was appended, or nothing.
        /// </summary>
        public delegate void ProcessTemplateHandler(StringBuilder sb);
        private IDictionary<string, ProcessTemplateHandler> dicTemplates;
        public IDictionary<string, ProcessTemplateHandler> DicTemplates
        {
            get
            {
                // Built on first use per instance; the keys are lowercase to match the ToLower
                // applied to type in ProcessTag.
                if (dicTemplates == null)
                {
                    dicTemplates = new Dictionary<string, ProcessTemplateHandler>();
                    dicTemplates.Add("csfile", new ProcessTemplateHandler(this.ProcessCSFile));
                    dicTemplates.Add("xml", new ProcessTemplateHandler(this.ProcessXmlFile));
                }
                return dicTemplates;
            }
        }
        private const string ATTR_NAME = "name";
        private const string ATTR_AUTHOR = "author";
        private const string ATTR_VERSION = "version";
        private const string ATTR_TYPE = "type";
        private const string ATTR_LANGUAGE = "language";

        public override string TagName
        {
            get 
            {
                return "c:template";
            }
        }

        public override string ProcessTag(string tagStr, object value)
        {
            try
            {
                StringBuilder sbuilder = new StringBuilder();
                if (!Properties.ContainsKey(ATTR_TYPE))
                    return string.Empty;
                // Lowercasing lets type="CSFile" or type="XML" reach the same handlers.
                string type = Properties[ATTR_TYPE].ToLower();
                if (DicTemplates.ContainsKey(type))
                    DicTemplates[type](sbuilder);
                return sbuilder.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void ProcessCSFile(StringBuilder sb)
        {
            try
            {
                sb.AppendLine("//");
                sb.AppendLine("// Generate By CodeMaker");
                sb.AppendLine("//");
                if (Properties.ContainsKey(ATTR_NAME))
                {
                    sb.AppendLine("// 模板名称：" + Properties[ATTR_NAME]);
                }
                if (Properties.ContainsKey(ATTR_AUTHOR))
                {
                    sb.AppendLine("// 模板作者：" + Properties[ATTR_AUTHOR]);
                }
                if (Properties.ContainsKey(ATTR_VERSION))
                {
                    // The version gets a leading v, so version="1.2" gives "v1.2".
                    sb.AppendLine("// 模板版本：v" + Properties[ATTR_VERSION]);
                }
                // The closing line has no line break, so whatever follows the tag in the template
                // starts right after it.
                sb.Append("//");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void ProcessXmlFile(StringBuilder sb)
        {
            try
            {
                sb.AppendLine("<!--");
                sb.AppendLine("//");
                sb.AppendLine("// Generate By CodeMaker");
                sb.AppendLine("//");
                if (Properties.ContainsKey(ATTR_NAME))
                {
                    sb.AppendLine("// 模板名称：" + Properties[ATTR_NAME]);
                }
                if (Properties.ContainsKey(ATTR_AUTHOR))
                {
                    sb.AppendLine("// 模板作者：" + Properties[ATTR_AUTHOR]);
                }
                if (Properties.ContainsKey(ATTR_VERSION))
                {
                    sb.AppendLine("// 模板版本：v" + Properties[ATTR_VERSION]);
                }
                sb.AppendLine("//");
                // The closing --> also has no trailing line break, for the same reason as the C#
                // header.
                sb.Append("-->");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
