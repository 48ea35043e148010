using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace Talbero.CodeMaker.Stubs.SqlServer
{
    /// <summary>
    /// One client connection, spoken in TDS 7.x (MS-TDS): PRELOGIN, LOGIN7, SQL batches, RPC
    /// sp_executesql and ATTENTION. Answers go out in packets of at most 4096 bytes.
    /// </summary>
    public class TdsSession
    {
        /// <summary>
        /// Answers always use packets of this size and the size the client asks for in LOGIN7 is
        /// never read, whereas SQL Server works with the packet size the client requests.
        /// </summary>
        private const int PACKET_SIZE = 4096;
        private static readonly byte[] m_collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static readonly Dictionary<string, byte> m_intSizes = new Dictionary<string, byte> { { "int", 4 }, { "bigint", 8 }, { "smallint", 2 }, { "tinyint", 1 } };
        private static readonly Regex m_use = new Regex(@"^use\s+(?:\[((?:[^\]]|\]\])+)\]|(\S+))$", RegexOptions.IgnoreCase);
        private static readonly Regex m_declare = new Regex(@"^declare\s+(@\w+)", RegexOptions.IgnoreCase);
        private static readonly Regex m_assign = new Regex(@"^select\s+(@\w+)\s*=\s*", RegexOptions.IgnoreCase);

        private readonly TcpClient client;
        private readonly IDictionary<string, Database> databases;
        private readonly string user;
        private readonly string password;
        private NetworkStream stream;
        private string loginDatabase;
        private Database current;
        private byte packetId;

        public TdsSession(TcpClient client, IDictionary<string, Database> databases, string user, string password)
        {
            this.client = client;
            this.databases = databases;
            this.user = user;
            this.password = password;
        }

        public void Run()
        {
            try
            {
                using (client)
                {
                    stream = client.GetStream();
                    byte[] header = new byte[8];
                    while (true)
                    {
                        MemoryStream message = new MemoryStream();
                        do
                        {
                            stream.ReadExactly(header);
                            byte[] body = new byte[((header[2] << 8) | header[3]) - 8];
                            stream.ReadExactly(body);
                            message.Write(body);
                            // The reset flags of a pooled connection's first request bring back the
                            // login's database.
                            if ((header[1] & 0x18) != 0 && current != null)
                            {
                                // Only the database is restored here; SQL Server's reset also
                                // drops temporary tables and restores SET options and other
                                // session state.
                                current = databases[loginDatabase];
                            }
                        }
                        while ((header[1] & 0x01) == 0);
                        if (!Answer(header[0], message.ToArray()))
                        {
                            return;
                        }
                    }
                }
            }
            catch (IOException)
            {
                // The client closed the connection.
            }
        }

        private bool Answer(byte type, byte[] payload)
        {
            if (type == 0x12)
            {
                Prelogin();
                return true;
            }
            if (type == 0x10)
            {
                return Login(payload);
            }
            if (current == null)
            {
                return false;
            }
            MemoryStream tokens = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(tokens);
            switch (type)
            {
                case 0x01:
                    int skip = BitConverter.ToInt32(payload, 0);
                    Run(writer, Encoding.Unicode.GetString(payload, skip, payload.Length - skip), new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase), false);
                    break;
                case 0x03:
                    Rpc(writer, payload);
                    break;
                case 0x06:
                    Done(writer, 0xFD, 0x0020, 0);
                    break;
                default:
                    return false;
            }
            Send(tokens.ToArray());
            return true;
        }

        /// <summary>
        /// VERSION, ENCRYPTION (not supported, so nothing is encrypted), INSTOPT and MARS.
        /// </summary>
        private void Prelogin()
        {
            Send(new byte[]
            {
                0x00, 0, 21, 0, 6, 0x01, 0, 27, 0, 1, 0x02, 0, 28, 0, 1, 0x04, 0, 29, 0, 1, 0xFF,
                15, 0, 0x07, 0xD0, 0, 0, 0x02, 0x00, 0x00
            });
        }

        /// <summary>
        /// Checks the SQL Server login against the command line. Integrated security, a wrong user
        /// or password, or an unknown database gets an ERROR token and the connection ends.
        /// </summary>
        private bool Login(byte[] login)
        {
            byte[] secret = new byte[BitConverter.ToUInt16(login, 46) * 2];
            for (int i = 0; i < secret.Length; i++)
            {
                int b = login[BitConverter.ToUInt16(login, 44) + i] ^ 0xA5;
                secret[i] = (byte)(((b & 0x0F) << 4) | (b >> 4));
            }
            string userName = LoginString(login, 40);
            string database = LoginString(login, 68);
            MemoryStream tokens = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(tokens);
            bool integrated = (login[25] & 0x80) != 0;
            if (integrated || !userName.Equals(user, StringComparison.OrdinalIgnoreCase) || Encoding.Unicode.GetString(secret) != password)
            {
                Error(writer, 18456, 14, "Login failed for user '" + userName + "'.");
            }
            else if (database.Length > 0 && !databases.ContainsKey(database))
            {
                Error(writer, 4060, 11, "Cannot open database \"" + database + "\" requested by the login. The login failed.");
            }
            else
            {
                loginDatabase = database.Length > 0 ? databases[database].Name : "master";
                current = databases[loginDatabase];
                EnvChange(writer, 1, VarChar(current.Name), VarChar("master"));
                EnvChange(writer, 7, Bytes(new byte[] { 5 }, m_collation), new byte[] { 0 });
                byte[] program = VarChar("SQL Server");
                writer.Write((byte)0xAD);
                writer.Write((ushort)(1 + 4 + program.Length + 4));
                writer.Write((byte)1);
                writer.Write(new byte[] { login[7], login[6], login[5], login[4] });
                writer.Write(program);
                writer.Write(new byte[] { 15, 0, 0x07, 0xD0 });
                EnvChange(writer, 4, VarChar(PACKET_SIZE.ToString(CultureInfo.InvariantCulture)), VarChar(PACKET_SIZE.ToString(CultureInfo.InvariantCulture)));
            }
            Done(writer, 0xFD, (ushort)(current == null ? 0x0002 : 0x0000), 0);
            Send(tokens.ToArray());
            return current != null;
        }

        /// <summary>
        /// sp_executesql: the statement, the parameter declarations, then the parameter values.
        /// </summary>
        private void Rpc(BinaryWriter writer, byte[] rpc)
        {
            int at = BitConverter.ToInt32(rpc, 0);
            int nameLength = BitConverter.ToUInt16(rpc, at);
            string procedure = nameLength == 0xFFFF ? (BitConverter.ToUInt16(rpc, at + 2) == 10 ? "sp_executesql" : "#" + BitConverter.ToUInt16(rpc, at + 2)) : Encoding.Unicode.GetString(rpc, at + 2, nameLength * 2);
            at += (nameLength == 0xFFFF ? 4 : 2 + nameLength * 2) + 2;
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            try
            {
                while (at < rpc.Length)
                {
                    string name = Encoding.Unicode.GetString(rpc, at + 1, rpc[at] * 2);
                    at += 1 + rpc[at] * 2 + 1;
                    parameters.Add(new KeyValuePair<string, object>(name, ReadValue(rpc, ref at)));
                }
            }
            catch (NotSupportedException e)
            {
                Error(writer, 8016, 16, e.Message);
                Done(writer, 0xFE, 0x0002, 0);
                return;
            }
            // Any procedure other than sp_executesql, whether named or given by number, fails with
            // error 2812, while SQL Server runs whatever procedure exists.
            if (!procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) || parameters.Count == 0 || !(parameters[0].Value is string))
            {
                Error(writer, 2812, 16, "Could not find stored procedure '" + procedure + "'.");
                Done(writer, 0xFE, 0x0002, 0);
                return;
            }
            Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            // parameters[1], the declaration list, is never parsed, so values bind by name with no
            // type or count check; SQL Server checks the values against those declarations and
            // rejects mismatches.
            for (int i = 2; i < parameters.Count; i++)
            {
                values[parameters[i].Key] = parameters[i].Value;
            }
            Run(writer, (string)parameters[0].Value, values, true);
        }

        /// <summary>
        /// An nvarchar, varchar, nchar or char parameter value, with a length or in chunks (max).
        /// </summary>
        private static object ReadValue(byte[] rpc, ref int at)
        {
            byte type = rpc[at];
            // Values of any other type fail the whole call, whereas SQL Server accepts parameters
            // of every type.
            if (type != 0xE7 && type != 0xA7 && type != 0xEF && type != 0xAF)
            {
                throw new NotSupportedException("The stand-in takes only nvarchar and varchar parameters, not type 0x" + type.ToString("X2", CultureInfo.InvariantCulture) + ".");
            }
            Encoding encoding = type == 0xE7 || type == 0xEF ? Encoding.Unicode : Encoding.Latin1;
            int maxLength = BitConverter.ToUInt16(rpc, at + 1);
            at += 1 + 2 + 5;
            if (maxLength != 0xFFFF)
            {
                int length = BitConverter.ToUInt16(rpc, at);
                at += 2;
                if (length == 0xFFFF)
                {
                    return null;
                }
                at += length;
                return encoding.GetString(rpc, at - length, length);
            }
            ulong total = BitConverter.ToUInt64(rpc, at);
            at += 8;
            if (total == ulong.MaxValue)
            {
                return null;
            }
            MemoryStream chunks = new MemoryStream();
            for (int chunk = BitConverter.ToInt32(rpc, at); chunk != 0; chunk = BitConverter.ToInt32(rpc, at))
            {
                chunks.Write(rpc, at + 4, chunk);
                at += 4 + chunk;
            }
            at += 4;
            return encoding.GetString(chunks.ToArray());
        }

        /// <summary>
        /// Runs a batch statement by statement: "use", "declare @v" and "select @v = ..." are done
        /// here, the rest in SQLite. The first failing statement ends the batch with an ERROR
        /// token.
        /// </summary>
        private void Run(BinaryWriter writer, string batch, IDictionary<string, object> variables, bool rpc)
        {
            byte done = rpc ? (byte)0xFF : (byte)0xFD;
            bool failed = false;
            try
            {
                foreach (string statement in TSql.Split(batch))
                {
                    Match match;
                    if ((match = m_use.Match(statement)).Success)
                    {
                        string name = match.Groups[1].Success ? match.Groups[1].Value.Replace("]]", "]") : match.Groups[2].Value;
                        if (!databases.TryGetValue(name, out Database database))
                        {
                            throw new InvalidOperationException("Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
                        }
                        EnvChange(writer, 1, VarChar(database.Name), VarChar(current.Name));
                        current = database;
                        Done(writer, done, 0x0001, 0);
                    }
                    else if ((match = m_declare.Match(statement)).Success)
                    {
                        // The declared type and any initial value are dropped and only the first
                        // variable counts, so "declare @a int = 5" leaves @a null where SQL Server
                        // gives it 5.
                        variables[match.Groups[1].Value] = null;
                    }
                    else if ((match = m_assign.Match(statement)).Success)
                    {
                        Result result = current.Execute(TSql.Translate("select " + statement.Substring(match.Length)), variables);
                        if (result.Rows.Count > 0)
                        {
                            variables[match.Groups[1].Value] = result.Rows[result.Rows.Count - 1][0];
                        }
                    }
                    else
                    {
                        Result result = current.Execute(TSql.Translate(statement), variables);
                        if (result.Columns.Count > 0)
                        {
                            WriteResult(writer, result);
                        }
                        Done(writer, done, 0x0011, result.Columns.Count > 0 ? result.Rows.Count : result.RecordsAffected);
                    }
                }
            }
            catch (Exception e)
            {
                // Every failure gets number 50000 and severity 16, where SQL Server sends the
                // number of the actual error, such as its own code for a missing database named in
                // use.
                Error(writer, 50000, 16, e.Message);
                failed = true;
            }
            if (rpc)
            {
                writer.Write((byte)0x79);
                writer.Write(0);
            }
            Done(writer, rpc ? (byte)0xFE : (byte)0xFD, (ushort)(failed ? 0x0002 : 0x0000), 0);
        }

        private static void WriteResult(BinaryWriter writer, Result result)
        {
            writer.Write((byte)0x81);
            writer.Write((ushort)result.Columns.Count);
            for (int i = 0; i < result.Columns.Count; i++)
            {
                writer.Write(0u);
                writer.Write((ushort)0x0001);
                switch (result.Types[i])
                {
                    case "int":
                    case "bigint":
                    case "smallint":
                    case "tinyint":
                        writer.Write(new byte[] { 0x26, m_intSizes[result.Types[i]] });
                        break;
                    case "bit":
                        writer.Write(new byte[] { 0x68, 1 });
                        break;
                    case "real":
                    case "float":
                        writer.Write(new byte[] { 0x6D, (byte)(result.Types[i] == "real" ? 4 : 8) });
                        break;
                    case "uniqueidentifier":
                        writer.Write(new byte[] { 0x24, 16 });
                        break;
                    case "varbinary":
                        writer.Write((byte)0xA5);
                        writer.Write((ushort)8000);
                        break;
                    case "datetime":
                        writer.Write(new byte[] { 0x6F, 8 });
                        break;
                    case "decimal":
                        writer.Write(new byte[] { 0x6A, 17, 38, 4 });
                        break;
                    default:
                        // Every type not listed above goes out as nvarchar text, whereas SQL
                        // Server sends each column in its own type.
                        writer.Write((byte)0xE7);
                        writer.Write((ushort)8000);
                        writer.Write(m_collation);
                        break;
                }
                writer.Write(VarChar(result.Columns[i]));
            }
            foreach (object[] row in result.Rows)
            {
                writer.Write((byte)0xD1);
                for (int i = 0; i < row.Length; i++)
                {
                    WriteValue(writer, result.Types[i], row[i] is DBNull ? null : row[i]);
                }
            }
        }

        private static void WriteValue(BinaryWriter writer, string type, object value)
        {
            CultureInfo invariant = CultureInfo.InvariantCulture;
            if (value == null)
            {
                writer.Write(type == "nvarchar" || type == "varbinary" ? new byte[] { 0xFF, 0xFF } : new byte[] { 0 });
                return;
            }
            switch (type)
            {
                case "int":
                    writer.Write((byte)4);
                    writer.Write(Convert.ToInt32(value, invariant));
                    break;
                case "bigint":
                    writer.Write((byte)8);
                    writer.Write(Convert.ToInt64(value, invariant));
                    break;
                case "smallint":
                    writer.Write((byte)2);
                    writer.Write(Convert.ToInt16(value, invariant));
                    break;
                case "tinyint":
                    writer.Write(new byte[] { 1, Convert.ToByte(value, invariant) });
                    break;
                case "real":
                    writer.Write((byte)4);
                    writer.Write(Convert.ToSingle(value, invariant));
                    break;
                case "uniqueidentifier":
                    writer.Write((byte)16);
                    writer.Write((value is byte[] guid ? new Guid(guid) : Guid.Parse(Convert.ToString(value, invariant))).ToByteArray());
                    break;
                case "varbinary":
                    byte[] bytes = value as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(value, invariant));
                    // Binary values longer than 8000 bytes are cut to 8000, where SQL Server
                    // returns varbinary(max) values in full.
                    writer.Write((ushort)Math.Min(bytes.Length, 8000));
                    writer.Write(bytes, 0, Math.Min(bytes.Length, 8000));
                    break;
                case "bit":
                    writer.Write(new byte[] { 1, (byte)(Convert.ToInt64(value, invariant) != 0 ? 1 : 0) });
                    break;
                case "float":
                    writer.Write((byte)8);
                    writer.Write(Convert.ToDouble(value, invariant));
                    break;
                case "datetime":
                    DateTime time = Convert.ToDateTime(value, invariant);
                    writer.Write((byte)8);
                    writer.Write((time.Date - new DateTime(1900, 1, 1)).Days);
                    writer.Write((uint)Math.Round(time.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond));
                    break;
                case "decimal":
                    decimal number = Convert.ToDecimal(value, invariant);
                    // Decimals are rounded to four places whatever the column's scale; SQL Server
                    // keeps the scale of the column.
                    byte[] digits = new BigInteger(Math.Round(Math.Abs(number) * 10000m)).ToByteArray();
                    writer.Write(new byte[] { 17, (byte)(number < 0 ? 0 : 1) });
                    writer.Write(digits);
                    writer.Write(new byte[16 - digits.Length]);
                    break;
                default:
                    string text = Convert.ToString(value, invariant);
                    // Text is cut at 4000 characters, while SQL Server returns long string values
                    // in full.
                    text = text.Length > 4000 ? text.Substring(0, 4000) : text;
                    writer.Write((ushort)(text.Length * 2));
                    writer.Write(Encoding.Unicode.GetBytes(text));
                    break;
            }
        }

        private static void Error(BinaryWriter writer, int number, byte severity, string message)
        {
            byte[] server = VarChar("127.0.0.1");
            writer.Write((byte)0xAA);
            writer.Write((ushort)(4 + 1 + 1 + 2 + message.Length * 2 + server.Length + 1 + 4));
            writer.Write(number);
            writer.Write((byte)1);
            writer.Write(severity);
            writer.Write((ushort)message.Length);
            writer.Write(Encoding.Unicode.GetBytes(message));
            writer.Write(server);
            writer.Write((byte)0);
            writer.Write(0);
        }

        private static void Done(BinaryWriter writer, byte token, ushort status, long count)
        {
            writer.Write(token);
            writer.Write(status);
            writer.Write((ushort)0xC1);
            writer.Write(count);
        }

        private static void EnvChange(BinaryWriter writer, byte type, byte[] newValue, byte[] oldValue)
        {
            writer.Write((byte)0xE3);
            writer.Write((ushort)(1 + newValue.Length + oldValue.Length));
            writer.Write(type);
            writer.Write(newValue);
            writer.Write(oldValue);
        }

        /// <summary>
        /// B_VARCHAR: a length in characters, then UTF-16.
        /// </summary>
        private static byte[] VarChar(string text)
        {
            return Bytes(new byte[] { (byte)text.Length }, Encoding.Unicode.GetBytes(text));
        }

        private static byte[] Bytes(byte[] first, byte[] second)
        {
            byte[] bytes = new byte[first.Length + second.Length];
            first.CopyTo(bytes, 0);
            second.CopyTo(bytes, first.Length);
            return bytes;
        }

        private static string LoginString(byte[] login, int at)
        {
            return Encoding.Unicode.GetString(login, BitConverter.ToUInt16(login, at), BitConverter.ToUInt16(login, at + 2) * 2);
        }

        private void Send(byte[] data)
        {
            int offset = 0;
            do
            {
                int size = Math.Min(PACKET_SIZE - 8, data.Length - offset);
                byte[] packet = new byte[size + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(offset + size == data.Length ? 0x01 : 0x00);
                packet[2] = (byte)((size + 8) >> 8);
                packet[3] = (byte)(size + 8);
                packet[6] = ++packetId;
                Array.Copy(data, offset, packet, 8, size);
                stream.Write(packet);
                offset += size;
            }
            while (offset < data.Length);
        }
    }
}
