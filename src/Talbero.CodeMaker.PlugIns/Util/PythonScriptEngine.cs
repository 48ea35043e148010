/*
 * Runs an IronPython script file with variables set from .NET, then reads back the variables the
 * script leaves. One engine is created lazily and shared by every instance, while each instance
 * lazily gets its own scope. Calls must follow the order AddVariable, ExecuteFile, then
 * GetVariable.
 */
using System;
using Microsoft.Scripting.Hosting;
using IronPython.Hosting;
using Microsoft.Scripting;
using IronPython;

namespace Talbero.CodeMaker.PlugIns.Util
{
    public class PythonScriptEngine:IDisposable
    {
        private static ScriptEngine scriptEngine = null;
        private ScriptScope scriptScope = null;
        private ScriptScope resultScriptScope = null;
        public static ScriptEngine ScriptEngine
        {
            get
            {
                if (scriptEngine == null)
                {
                    scriptEngine = Python.CreateEngine();
                }
                return scriptEngine;
            }
        }

        public ScriptScope ScriptScope
        {
            get
            {
                if (scriptScope == null)
                {
                    scriptScope = CreateNewScriptScope();
                }

                return scriptScope;
            }
        }

        public ScriptScope ResultScriptScope
        {
            get
            {
                return resultScriptScope;
            }
            set
            {
                resultScriptScope = value;
            }
        }
        private static ScriptScope CreateNewScriptScope()
        {
            return ScriptEngine.CreateScope();
        }
        public void AddVariable(string key, object value)
        {
            ScriptScope.SetVariable(key, value);
        }

        public object GetVariable(string key)
        {
            // ResultScriptScope stays null until ExecuteFile has run.
            return ResultScriptScope.GetVariable(key);
        }

        public void ExecuteFile(string path)
        {
            // The scope that holds the added variables is the one the script runs in.
            ResultScriptScope = ScriptEngine.ExecuteFile(path, ScriptScope);
        }
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
