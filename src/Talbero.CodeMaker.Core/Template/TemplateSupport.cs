using System;
using System.Text.RegularExpressions;
using Talbero.CodeMaker.Core.Tag;
using Talbero.CodeMaker.Core.Util;

namespace Talbero.CodeMaker.Core.Template
{
    /// <summary>
    /// Base of the templates: finds the tags in a line and makes the tag object for a tag text.
    /// </summary>
    public abstract class TemplateSupport : ITemplate
    {
        private static Regex m_fullTag = new Regex(StringUtil.FULL_TAG_PATTERN);
        private static Regex m_beginTag = new Regex(@"<c:\w+" + StringUtil.ATTRIBUTES_PATTERN + @"\s*>");
        private static Regex m_endTag = new Regex(@"</c:\w+\s*>");
        private static Regex m_tagName = new Regex(@"\$\{~|<(c:\w+)");

        public abstract string TemplateName
        {
            get;
        }

        public abstract string ExecuteTemplate(string templatePath, object value, out string fileName);

        public abstract string ExecuteTemplateContents(string templatePath, string contents, object value, out string fileName);

        /// <summary>
        /// The one-line tags of a line, in order. A ${~...} inside a tag's attribute belongs to
        /// that tag.
        /// </summary>
        protected string[] GetTags(string line)
        {
            MatchCollection matches = m_fullTag.Matches(line);
            string[] tags = new string[matches.Count];
            for (int i = 0; i < matches.Count; i++)
            {
                tags[i] = matches[i].Value;
            }
            return tags;
        }

        /// <summary>
        /// A new instance of the tag class, among the TagSupport classes of this template's
        /// assembly, whose TagName is the name of the first tag in the text (${~...} is c:value);
        /// null when there is none.
        /// </summary>
        protected ITag ParseTag(string tagStr)
        {
            try
            {
                Match match = m_tagName.Match(tagStr);
                if (!match.Success)
                {
                    return null;
                }
                string tagName = match.Groups[1].Success ? match.Groups[1].Value : "c:value";
                foreach (Type type in this.GetType().Assembly.GetTypes())
                {
                    if (type.IsAbstract || !typeof(TagSupport).IsAssignableFrom(type))
                    {
                        continue;
                    }
                    TagSupport tag = (TagSupport)Activator.CreateInstance(type);
                    if (tag.TagName == tagName)
                    {
                        return tag;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The line holds a one-line tag and begins no block.
        /// </summary>
        protected bool HasFullTag(string line)
        {
            return m_fullTag.IsMatch(line) && !HasBeginTag(line);
        }

        /// <summary>
        /// The line holds &lt;c:NAME ...&gt;, which begins a block.
        /// </summary>
        protected bool HasBeginTag(string line)
        {
            return m_beginTag.IsMatch(line);
        }

        /// <summary>
        /// The line holds &lt;/c:NAME&gt;, which ends a block.
        /// </summary>
        protected bool HasEndTag(string line)
        {
            return m_endTag.IsMatch(line);
        }
    }
}
