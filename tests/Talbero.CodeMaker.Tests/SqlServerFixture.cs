/*
 * Picks a free loopback port, launches the server program on it with dotnet, and holds the
 * constructor until the child writes its first output line, so no test connects before that.
 * ConnectionString lets tests vary the password, and Dispose kills the child.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Talbero.CodeMaker.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in (stubs/SqlServer, built with the solution) with its sample
    /// data on a free port of 127.0.0.1, and stops it after the tests.
    /// </summary>
    public class SqlServerFixture : IDisposable
    {
        public const string Password = "CodeMaker#1";
        private readonly Process server;

        public SqlServerFixture()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            // Binding port 0 lets the system choose a free port; the probe stops so the child
            // process can bind it.
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            DirectoryInfo output = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Five Parent steps lead from the test build folder to the repository root;
            // output.Parent.Name is the configuration folder, such as Debug, which is reused in
            // the server's path.
            string stub = Path.Combine(output.Parent.Parent.Parent.Parent.Parent.FullName, "stubs", "SqlServer");
            string program = Path.Combine(stub, "bin", output.Parent.Name, "net10.0", "SqlServer.dll");
            ProcessStartInfo start = new ProcessStartInfo("dotnet", string.Format("\"{0}\" {1} \"{2}\" sa {3}", program, Port, Path.Combine(stub, "data"), Password));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            server = Process.Start(start);
            // Blocks until the first line arrives, or returns null if the child exits first.
            server.StandardOutput.ReadLine();
        }

        public int Port { get; private set; }

        public string ConnectionString(string password)
        {
            return string.Format("Data Source=127.0.0.1,{0};User ID=sa;Password={1}", Port, password);
        }

        public void Dispose()
        {
            server.Kill();
        }
    }
}
