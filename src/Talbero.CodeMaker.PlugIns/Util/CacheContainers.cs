/*
 * Holds process-wide static caches keyed by string: Python script engines by script path, string
 * variables, string arrays for templates, and tag objects. Each property creates its dictionary on
 * demand, so after CleanCache drops them the next read starts a new, empty one.
 */
using System.Collections.Generic;
using Talbero.CodeMaker.Core.Tag;

namespace Talbero.CodeMaker.PlugIns.Util
{
    public class CacheContainers
    {
        private static IDictionary<string, PythonScriptEngine> pythonScriptEngines = new Dictionary<string, PythonScriptEngine>();
        private static IDictionary<string, string> variables = new Dictionary<string, string>();
        private static IDictionary<string, string[]> templates = new Dictionary<string, string[]>();
        private static IDictionary<string, ITag> tags = new Dictionary<string, ITag>();

        /// <summary>
        /// Sets the fields to null rather than clearing the dictionaries. A caller still holding an
        /// old dictionary keeps its entries, while later property reads get new empty ones.
        /// </summary>
        public static void CleanCache()
        {
            pythonScriptEngines = null;
            tags = null;
            templates = null;
            variables = null;
        }
        public static IDictionary<string, PythonScriptEngine> PythonScriptEngines
        {
            get
            {
                // ScriptTag takes its lock on the dictionary this property returns.
                if (pythonScriptEngines == null)
                {
                    pythonScriptEngines = new Dictionary<string, PythonScriptEngine>();
                }
                return pythonScriptEngines;
            }
        }
        public static IDictionary<string, string> Variables
        {
            get
            {
                if (variables == null)
                {
                    variables = new Dictionary<string, string>();
                }
                return variables;
            }
        }
        public static IDictionary<string, string[]> Templates
        {
            get
            {
                if (templates == null)
                {
                    templates = new Dictionary<string, string[]>();
                }
                return templates;
            }
        }
        public static IDictionary<string, ITag> Tags
        {
            get
            {
                if (tags == null)
                {
                    tags = new Dictionary<string, ITag>();
                }
                return tags;
            }
        }
    }
}
