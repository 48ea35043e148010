/*
 * Runs both SQL Server schema plugins against the server process that SqlServerFixture starts once
 * and shares with every test here through IClassFixture. Connect gives a plugin its connection
 * string, which has to happen before any DbSchema call. AssertCommonSchema holds what both plugins
 * must report about the Sample database, and the 2005 test adds the foreign-key relations, lengths
 * and nullability checked only for that plugin. The remaining tests cover TestConnection's login
 * checks, the errors the plugins pass on, and the example program writing a generated file.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Talbero.CodeMaker.Core.DB;
using Talbero.CodeMaker.Core.Model;
using Talbero.CodeMaker.GUI.Codes;
using Xunit;
using PlugIn2000 = Talbero.CodeMaker.PlugIns.DB.SQLServer2000.SQLServerPlugIn;
using PlugIn2005 = Talbero.CodeMaker.PlugIns.DB.SQLServer2005.SQLServerPlugIn;

namespace Talbero.CodeMaker.Tests
{
    public class SchemaTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture server;

        public SchemaTests(SqlServerFixture server)
        {
            this.server = server;
        }

        private IDBPlugInSupport Connect(IDBPlugInSupport plugIn)
        {
            plugIn.DbUtility.ConnectionString = server.ConnectionString(SqlServerFixture.Password);
            return plugIn;
        }

        private static void AssertCommonSchema(IDBSchema schema)
        {
            // ToArray keeps enumeration order, so these checks pin the order of the returned keys,
            // not only their contents.
            Assert.Equal(new[] { "master", "Sample" }, schema.GetDatabases().Keys.ToArray());
            Assert.Equal(new[] { "CustomerOrders", "Customers", "Items", "OrderLines", "Orders" }, schema.GetTableNames("Sample").ToArray());
            IDictionary<string, TableModal> tables = schema.GetTables("Sample", new[] { "Orders", "OrderLines" });
            // Tables were requested as Orders, OrderLines but come back as OrderLines, Orders, so
            // the result follows name order, not request order.
            Assert.Equal(new[] { "OrderLines", "Orders" }, tables.Keys.ToArray());
            Assert.Equal("订单", tables["Orders"].TableDescription);
            // A table without a description gives null, while a column without one gives an empty
            // string, as the checks below show.
            Assert.Null(tables["OrderLines"].TableDescription);
            IDictionary<string, ColumnModal> columns = schema.GetColumns("Sample", "Orders");
            // Columns are not sorted by name: OrderId comes back before CustomerId.
            Assert.Equal(new[] { "OrderId", "CustomerId", "OrderDate", "Amount", "Remark" }, columns.Keys.ToArray());
            Assert.Equal(new[] { "System.Int32", "System.Int32", "System.DateTime", "System.Decimal", "System.String" }, columns.Values.Select(c => c.ColumnType).ToArray());
            Assert.Equal(new[] { "订单编号", "下单客户", "", "金额", "" }, columns.Values.Select(c => c.Description).ToArray());
            IDictionary<string, ColumnModal> lines = schema.GetColumns("Sample", "OrderLines");
            Assert.Equal("System.Int64", lines["LineId"].ColumnType);
            Assert.Equal("System.Double", lines["Discount"].ColumnType);
            Assert.Equal("System.Boolean", schema.GetColumns("Sample", "Customers")["IsActive"].ColumnType);
            // The CLR type name of each Items column, in column order.
            Assert.Equal(new[] { "System.Int32", "System.Single", "System.String", "System.Int32", "System.String", "System.Decimal", "System.Byte[]", "System.Int16", "System.Byte", "System.Guid" },
                schema.GetColumns("Sample", "Items").Values.Select(c => c.ColumnType).ToArray());
        }

        [Fact]
        public void SqlServer2000PlugInReadsTheSchema()
        {
            IDBPlugInSupport plugIn = Connect(new PlugIn2000());
            Assert.Equal("mssql2000", plugIn.DatabaseType);
            AssertCommonSchema(plugIn.DbSchema);
        }

        [Fact]
        public void SqlServer2005PlugInReadsTheSchemaAndTheRelations()
        {
            IDBPlugInSupport plugIn = Connect(new PlugIn2005());
            Assert.Equal("mssql2005", plugIn.DatabaseType);
            AssertCommonSchema(plugIn.DbSchema);
            // A null table list returns every table of the database.
            IDictionary<string, TableModal> tables = plugIn.DbSchema.GetTables("Sample", null);
            // ExtraTable is keyed by the child table, and its ReferenceColumnName is the column
            // the child links through: OrderLines refers to Orders by OrderId.
            Assert.Equal("OrderId", tables["Orders"].ExtraTable["OrderLines"].ReferenceColumnName);
            Assert.Equal("CustomerId", tables["Customers"].ExtraTable["Orders"].ReferenceColumnName);
            // A table that no other table refers to gets an empty map, not null.
            Assert.Empty(tables["OrderLines"].ExtraTable);
            IDictionary<string, ColumnModal> columns = plugIn.DbSchema.GetColumns("Sample", "Orders");
            ColumnModal customer = columns["CustomerId"];
            // CustomerId reports Length 4 and Remark 400; IsNull follows each column's
            // nullability.
            Assert.Equal(4, customer.Length);
            Assert.False(customer.IsNull);
            Assert.Equal("Customers", customer.ReferenceTableName);
            Assert.Equal("CustomerId", customer.ReferenceColumnName);
            Assert.Equal(400, columns["Remark"].Length);
            Assert.True(columns["Remark"].IsNull);
            Assert.Null(columns["OrderId"].ReferenceTableName);
            Assert.Null(columns["OrderId"].ReferenceColumnName);
        }

        [Fact]
        public void TestConnectionNeedsTheRightLogin()
        {
            Assert.True(DBMgt.MSSQL_TestConnection(server.ConnectionString(SqlServerFixture.Password)));
            // A wrong password and an unknown Initial Catalog both make the check return false
            // rather than throw.
            Assert.False(DBMgt.MSSQL_TestConnection(server.ConnectionString("wrong")));
            Assert.False(DBMgt.MSSQL_TestConnection(server.ConnectionString(SqlServerFixture.Password) + ";Initial Catalog=NoSuchDb"));
        }

        [Fact]
        public void PlugInsRaiseTheServersErrors()
        {
            foreach (IDBPlugInSupport plugIn in new IDBPlugInSupport[] { Connect(new PlugIn2000()), Connect(new PlugIn2005()) })
            {
                // Server errors reach the caller as SqlException for a missing database or table.
                Assert.Throws<SqlException>(() => plugIn.DbSchema.GetTableNames("NoSuchDb"));
                Assert.Throws<SqlException>(() => plugIn.DbSchema.GetColumns("Sample", "NoSuchTable"));
                // Assert.Throws<Exception> demands exactly Exception, so GetTables with only a
                // database name must throw that base type and not a subclass.
                Assert.Throws<Exception>(() => plugIn.DbSchema.GetTables("Sample"));
                Assert.Throws<NotImplementedException>(() => plugIn.DbUtility.CloseConnection());
            }
            Assert.Throws<NotImplementedException>(() => new PlugIn2000().DbDal);
        }

        /// <summary>
        /// Each case runs the example program for Orders with one template; 0xEF is the first byte
        /// of a UTF-8 byte order mark and 0xFF that of a UTF-16 little-endian one, so each case
        /// also pins the output encoding.
        /// </summary>
        [Theory]
        [InlineData("mssql2005", "Entity.template", "cs", 0xFF, "        private Customers m_customers;")]
        [InlineData("mssql2005", "Mapping.template", "hbm.xml", 0xEF, "    <bag name=\"OrderLines\" inverse=\"true\">")]
        [InlineData("mssql2000", "Mapping.template", "hbm.xml", 0xEF, "    <property name=\"CustomerId\" column=\"[CustomerId]\" />")]
        public void ExampleHostWritesTheGeneratedFile(string databaseType, string template, string fileType, int firstByte, string line)
        {
            // Both plugins get the connection string before Program.Main runs; its arguments carry
            // none.
            Connect(new PlugIn2000());
            Connect(new PlugIn2005());
            // BaseDirectory is the test build folder, such as
            // tests/Talbero.CodeMaker.Tests/bin/Debug and its framework folder, and five levels up
            // is the repository root, against which the examples path below resolves.
            Environment.CurrentDirectory = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));
            // A fresh GUID-named folder per run keeps cases from reading each other's output.
            string output = Path.Combine(Path.GetTempPath(), "codemaker-" + Guid.NewGuid());
            // Arguments are database type, database, table, template path, file extension and
            // output folder; Main has to return 0.
            Assert.Equal(0, Talbero.CodeMaker.Example.Program.Main(new[] { databaseType, "Sample", "Orders", "examples/CodeMakerExample/" + template, fileType, output }));
            string file = Path.Combine(output, "Orders." + fileType);
            Assert.Equal(firstByte, File.ReadAllBytes(file)[0]);
            Assert.Contains(line, File.ReadAllLines(file));
            Directory.Delete(output, true);
        }
    }
}
