/*
 * Keeps one process-wide string map behind a static property; assigning it replaces the whole map
 * for every caller.
 */
using System.Collections.Generic;

namespace Talbero.CodeMaker.PlugIns.Util
{
    public class VariablesContainer
    {
        public static IDictionary<string,string > Variables
        {
            get 
            { 
                return m_variables; 
            }
            set 
            { 
                m_variables = value; 
            }
        }

        /// <summary>
        /// Starts empty, so reads before any assignment get an empty dictionary rather than null.
        /// </summary>
        private static IDictionary<string, string> m_variables = new Dictionary<string, string>();
    }
}
