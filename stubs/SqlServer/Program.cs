// SQL Server stand-in. No SQL Server can run on these machines, so this small server listens on
// 127.0.0.1 and speaks enough TDS for the SqlClient of the plug-ins and of DBForm: PRELOGIN
// (encryption not supported), LOGIN7 with a SQL Server login, SQL batches, RPC sp_executesql, and
// "use [db]". The statements run in SQLite: each *.sql file of the data folder builds one database
// named after the file, and master is there too. The system catalog that the plug-ins read is
// computed from SQLite's own schema of each database (see Database).
//
// Usage: SqlServer <port> <data folder> <user> <password>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Talbero.CodeMaker.Stubs.SqlServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.Error.WriteLine("Usage: SqlServer <port> <data folder> <user> <password>");
                return 2;
            }
            IDictionary<string, Database> databases = new Dictionary<string, Database>(StringComparer.OrdinalIgnoreCase);
            databases.Add("master", new Database("master", null));
            foreach (string file in Directory.GetFiles(args[1], "*.sql").OrderBy(f => f, StringComparer.Ordinal))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                databases.Add(name, new Database(name, File.ReadAllText(file)));
            }
            foreach (Database database in databases.Values)
            {
                database.SetDatabases(databases.Keys.ToList());
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + args[0] + " with " + string.Join(", ", databases.Keys));
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                TdsSession session = new TdsSession(client, databases, args[2], args[3]);
                new Thread(session.Run) { IsBackground = true }.Start();
            }
        }
    }
}
