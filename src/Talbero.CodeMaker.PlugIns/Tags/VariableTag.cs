/*
 * Handles "c:variable" by storing its value attribute under its key attribute in the shared
 * CacheContainers.Variables, where a later c:value tag with the same key reads it back. The tag
 * itself renders as empty text and stores nothing unless both attributes are present.
 */
using System;
using Talbero.CodeMaker.Core.Tag;
using Talbero.CodeMaker.PlugIns.Util;

namespace Talbero.CodeMaker.PlugIns.Tags
{
    public class VariableTag : TagSupport
    {
        private const string ATTR_KEY = "key";
        private const string ATTR_VALUE = "value";

        public override string TagName
        {
            get 
            {
                return "c:variable";
            }
        }

        public override string ProcessTag(string tagStr, object value)
        {
            try
            {
                if (Properties.ContainsKey(ATTR_KEY) && Properties.ContainsKey(ATTR_VALUE))
                {
                    // The store must happen before any value tag that reads this key; until then
                    // such a tag uses its name attribute instead.
                    CacheContainers.Variables.Add(Properties[ATTR_KEY], Properties[ATTR_VALUE]);
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
