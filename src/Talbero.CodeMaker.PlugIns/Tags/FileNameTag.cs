/*
 * Renders the "c:filename" tag by handing its "name" attribute text and the current value to a new
 * ValueTag, returning an empty string when "name" is absent.
 */
using System;
using System.Text;
using Talbero.CodeMaker.Core.Tag;
namespace Talbero.CodeMaker.PlugIns.Tags
{
    /// <summary>
    /// c:filename name="${~tableName}"
    /// </summary>
    public class FileNameTag : TagSupport
    {
        private const string ATTR_NAME = "name";
        public override string TagName
        {
            get 
            {
                return "c:filename";
            }
        }

        public override string ProcessTag(string tagStr, object value)
        {
            try
            {
                StringBuilder sbuilder = new StringBuilder();
                if (Properties.ContainsKey(ATTR_NAME))
                {
                    ITag tag = new ValueTag();
                    // AppendLine adds a newline even when ValueTag renders nothing, so a present
                    // "name" never gives an empty result.
                    sbuilder.AppendLine(tag.Process(Properties[ATTR_NAME], value));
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
