/*
 * Handles the c:script template tag. When the path and variables attributes are both present, it
 * takes the Python script engine cached for that path, loads the variables into it, runs the
 * script file and returns the variable named by the result attribute. Without both attributes it
 * returns an empty string. Variables come as one enclosed list of name:value pairs split by
 * semicolons, and values that are tags are first resolved against the current model through
 * ValueTag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Talbero.CodeMaker.Core.Model;
using Talbero.CodeMaker.Core.Tag;
using Talbero.CodeMaker.Core.Util;
using Talbero.CodeMaker.PlugIns.Util;

namespace Talbero.CodeMaker.PlugIns.Tags
{
    public class ScriptTag : TagSupport
    {
        private const string ATTR_PATH = "path";
        private const string ATTR_VARIABLES = "variables";
        private const string ATTR_RESULT = "result";
        /// <summary>
        /// Set in ProcessProperty and used by the three steps after it. Through the cache, the
        /// engine is shared by every ScriptTag that names the same path.
        /// </summary>
        private PythonScriptEngine scriptEngine = null;

        public ScriptTag()
        {
        }

        public override string TagName
        {
            get { return "c:script"; }
        }

        public override string ProcessTag(string tagStr, object value)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                //备注：初始化了属性值，进行标记处理
                ProcessProperty(sb, value);
                return sb.ToString();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private void ProcessProperty(StringBuilder sb, object value)
        {
            try
            {
                if (Properties.ContainsKey(ATTR_PATH) && Properties.ContainsKey(ATTR_VARIABLES))
                {
                    string path = Properties[ATTR_PATH];
                    //检查内存中是否存在脚本文件
                    lock (CacheContainers.PythonScriptEngines)
                    {
                        if (CacheContainers.PythonScriptEngines.ContainsKey(path))
                        {
                            scriptEngine = CacheContainers.PythonScriptEngines[path];
                        }
                        else
                        {
                            scriptEngine = new PythonScriptEngine();
                            CacheContainers.PythonScriptEngines.Add(path, scriptEngine);
                        }
                    }
                    // Order matters: the variables must be in the engine before the script runs,
                    // and the result is read only afterwards.
                    ProcessVariables(value);
                    ProcessPath();
                    ProcessResult(sb);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private void ProcessVariables(object value)
        {
            try
            {
                // Drops the first and last characters, whatever they are, so "{a:1;b:2}" becomes
                // "a:1;b:2". A string shorter than two characters makes Remove throw.
                string tagStr = Properties[ATTR_VARIABLES].Remove(Properties[ATTR_VARIABLES].Length - 1, 1).Remove(0, 1);
                string[] tagStrs = tagStr.Split(new char[] { ';' });
                ITag valueTag = new ValueTag();
                foreach (string parameter in tagStrs)
                {
                    // Splits at the first colon only, so "time:12:30" gives name "time" and value
                    // "12:30". An entry with no colon, such as the empty one after a trailing
                    // semicolon, yields -1 and Substring throws.
                    int separator = parameter.IndexOf(":");
                    string[] parameterKV = new string[] { parameter.Substring(0, separator), parameter.Substring(separator + 1) };
                    if (StringUtil.IsTag(parameterKV[1]))
                    {
                        parameterKV[1] = valueTag.Process(parameterKV[1], value);
                    }
                    // Columns is handled apart: its value text is ignored, and the engine gets the
                    // current TableModal's column names as a string array in key order. For any
                    // other model, nothing is added.
                    if (parameterKV[0].Trim() == "Columns")
                    {
                        TableModal table = value as TableModal;
                        if (table != null)
                        {
                            int columns = table.Columns.Keys.Count;
                            string[] columnNames = new string[columns];
                            int index = 0;
                            foreach (string columnName in table.Columns.Keys)
                            {
                                columnNames[index++] = columnName;
                            }
                            scriptEngine.AddVariable(parameterKV[0].Trim(), columnNames);
                        }
                    }
                    else
                    {
                        scriptEngine.AddVariable(parameterKV[0].Trim(), parameterKV[1].Trim());
                    }
                }
            }
            catch(Exception e)
            {
                throw e;
            }
        }

        private void ProcessPath()
        {
            try
            {
                scriptEngine.ExecuteFile(Properties[ATTR_PATH]);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private void ProcessResult(StringBuilder sb)
        {
            try
            {
                sb.Append(scriptEngine.GetVariable(Properties[ATTR_RESULT]).ToString());
            }
            catch(Exception e)
            {
                throw e;
            }
        }
    }
}
