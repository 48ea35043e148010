using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Talbero.CodeMaker.Core.Util
{
    /// <summary>
    /// Text helpers shared by the templates and tags.
    /// </summary>
    public class StringUtil
    {
        /// <summary>
        /// The attributes of a tag, each as attr="value", after the tag name.
        /// </summary>
        internal const string ATTRIBUTES_PATTERN = @"(?:\s+[\w:.\-]+\s*=\s*""[^""]*"")*";

        /// <summary>
        /// A tag on one line, &lt;c:NAME attr="value" ... /&gt;, or a value in short, ${~name}.
        /// </summary>
        internal const string FULL_TAG_PATTERN = @"<c:\w+" + ATTRIBUTES_PATTERN + @"\s*/>|\$\{~[^}]*\}";

        private static Regex m_tag = new Regex("^(?:" + FULL_TAG_PATTERN + ")$");

        /// <summary>
        /// Splits text into lines at \r\n, \n or \r. A line break at the very end closes the last
        /// line and does not start another one.
        /// </summary>
        public static string[] SplitString(string text)
        {
            string[] lines = Regex.Split(text, "\r\n|\r|\n");
            if (lines.Length > 1 && lines[lines.Length - 1].Length == 0)
            {
                Array.Resize(ref lines, lines.Length - 1);
            }
            return lines;
        }

        /// <summary>
        /// True when the whole string, blanks aside, is one tag.
        /// </summary>
        public static bool IsTag(string str)
        {
            return str != null && m_tag.IsMatch(str.Trim());
        }

        public static void ClearStringBuilder(StringBuilder sb)
        {
            sb.Remove(0, sb.Length);
        }
    }
}
