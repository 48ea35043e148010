using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Talbero.CodeMaker.Core.Util;

namespace Talbero.CodeMaker.Core.Tag
{
    /// <summary>
    /// Base of the template tags. Process reads the attributes of the tag text into Properties,
    /// then hands the text to ProcessTag.
    /// </summary>
    public abstract class TagSupport : ITag
    {
        private static Regex m_shortTag = new Regex(@"^\s*\$\{~([^}]*)\}");
        private static Regex m_openTag = new Regex(@"<c:\w+(" + StringUtil.ATTRIBUTES_PATTERN + @")\s*/?>");
        private static Regex m_attribute = new Regex(@"([\w:.\-]+)\s*=\s*""([^""]*)""");
        private IDictionary<string, string> properties = new Dictionary<string, string>();

        public abstract string TagName
        {
            get;
        }

        /// <summary>
        /// The attributes read by the last InitProperties, by name as written.
        /// </summary>
        public IDictionary<string, string> Properties
        {
            get
            {
                return properties;
            }
        }

        /// <summary>
        /// ${~name} gives the single attribute name; otherwise the attributes of the first
        /// &lt;c:NAME ...&gt; or &lt;c:NAME ... /&gt; in the text are read.
        /// </summary>
        public void InitProperties(string tagStr)
        {
            properties = new Dictionary<string, string>();
            Match shortTag = m_shortTag.Match(tagStr);
            if (shortTag.Success)
            {
                properties["name"] = shortTag.Groups[1].Value.Trim();
                return;
            }
            Match openTag = m_openTag.Match(tagStr);
            if (!openTag.Success)
            {
                return;
            }
            foreach (Match attribute in m_attribute.Matches(openTag.Groups[1].Value))
            {
                properties[attribute.Groups[1].Value] = attribute.Groups[2].Value;
            }
        }

        public abstract string ProcessTag(string tagStr, object value);

        public virtual string Process(string tagStr, object value)
        {
            try
            {
                InitProperties(tagStr);
                return ProcessTag(tagStr, value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
