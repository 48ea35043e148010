using System;
using System.IO;
using System.Reflection;
using Talbero.CodeMaker.Core.DB;
using Talbero.CodeMaker.Core.Files;
using Talbero.CodeMaker.Core.Model;
using Talbero.CodeMaker.PlugIns.Templates;

namespace Talbero.CodeMaker.Example
{
    /// <summary>
    /// Example host of the plug-ins: reads a table through the DB plug-in of a database type,
    /// renders a template for it and writes the file under the name that the template gives.
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 6)
            {
                Console.Error.WriteLine("Usage: CodeMakerExample <mssql2000|mssql2005> <database> <table> <template file> <cs|hbm.xml> <output folder>");
                return 2;
            }
            Assembly plugIns = typeof(TextTemplate).Assembly;
            IDBPlugInSupport plugIn = Create<IDBPlugInSupport>(plugIns, item => item.DatabaseType == args[0]);
            FileSupport file = Create<FileSupport>(plugIns, item => item.FileExt == args[4]);

            TableModal table = plugIn.DbSchema.GetTables(args[1], new string[] { args[2] })[args[2]];
            table.Columns = plugIn.DbSchema.GetColumns(args[1], args[2]);
            string fileName;
            string code = new TextTemplate().ExecuteTemplate(args[3], table, out fileName);

            Directory.CreateDirectory(args[5]);
            string path = Path.Combine(args[5], (fileName ?? args[2]).Trim() + "." + file.FileExt);
            File.WriteAllText(path, code, file.Encode);
            Console.WriteLine(path);
            return 0;
        }

        /// <summary>
        /// A new instance of the first class of the assembly that is a T and matches.
        /// </summary>
        private static T Create<T>(Assembly assembly, Func<T, bool> match)
        {
            foreach (Type type in assembly.GetTypes())
            {
                if (!type.IsAbstract && typeof(T).IsAssignableFrom(type))
                {
                    T item = (T)Activator.CreateInstance(type);
                    if (match(item))
                    {
                        return item;
                    }
                }
            }
            throw new ArgumentException("The plug-ins have no " + typeof(T).Name + " for this argument.");
        }
    }
}
