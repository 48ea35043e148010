/*
 * Renders an in-memory Orders table through TextTemplate, either from data/Entity.template or from
 * inline strings, and compares the text exactly. Orders builds five columns, a reference from
 * CustomerId to Customers.CustomerId and one child table, OrderLines. Inline cases write '|' for
 * each line break, and both Render and the assertions turn it into Environment.NewLine before
 * comparing. The assembly-wide attribute makes every test class in this assembly run serially, not
 * only this one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Talbero.CodeMaker.Core.Model;
using Talbero.CodeMaker.PlugIns.Templates;
using Xunit;

// The tests set the process's current folder, which the templates' script paths are read from.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Talbero.CodeMaker.Tests
{
    public class TemplateTests
    {
        /// <summary>
        /// OrderDate has an empty description and no column sets a length, which the cases below
        /// rely on.
        /// </summary>
        private static TableModal Orders()
        {
            TableModal table = new TableModal();
            table.TableName = "Orders";
            table.TableDescription = "订单";
            AddColumn(table, "OrderId", "System.Int32", "编号", null, null);
            AddColumn(table, "CustomerId", "System.Int32", "客户", "Customers", "CustomerId");
            AddColumn(table, "OrderDate", "System.DateTime", "", null, null);
            AddColumn(table, "Amount", "System.Decimal", "金额", null, null);
            AddColumn(table, "Remark", "System.String", "备注", null, null);
            TableModal lines = new TableModal();
            lines.TableName = "OrderLines";
            lines.ReferenceColumnName = "OrderId";
            // ExtraTable is keyed by child table name, the same shape the plugins return.
            table.ExtraTable.Add(lines.TableName, lines);
            return table;
        }

        private static void AddColumn(TableModal table, string name, string type, string description, string referenceTable, string referenceColumn)
        {
            ColumnModal column = new ColumnModal();
            column.ColumnName = name;
            column.ColumnType = type;
            column.Description = description;
            column.ReferenceTableName = referenceTable;
            column.ReferenceColumnName = referenceColumn;
            table.Columns.Add(name, column);
        }

        private static string Lines(params string[] lines)
        {
            // Joins with the platform line break and ends with one; Lines("a", "b") gives a,
            // break, b, break.
            return string.Join(Environment.NewLine, lines) + Environment.NewLine;
        }

        private static string Render(string contents)
        {
            string fileName;
            // Every '|' becomes a line break, so an inline template cannot hold a literal bar; the
            // output file name is discarded.
            return new TextTemplate().ExecuteTemplateContents("inline", contents.Replace("|", Environment.NewLine), Orders(), out fileName);
        }

        [Fact]
        public void TemplateFileRendersTheTable()
        {
            // The template path is relative, so the current folder is set to the test build folder
            // first.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string fileName;
            string result = new TextTemplate().ExecuteTemplate("data/Entity.template", Orders(), out fileName);
            // The reported file name carries a trailing line break.
            Assert.Equal("Orders" + Environment.NewLine, fileName);
            Assert.Equal(Lines(
                "//",
                "// Generate By CodeMaker",
                "//",
                "// 模板名称：Entity",
                "// 模板作者：Talbero",
                "// 模板版本：v1.0",
                "//",
                "namespace Sample.Entities",
                "{",
                "    // 订单: Orders(OrderId, CustomerId, OrderDate, Amount, Remark)",
                "    public class T_ORDEREntity",
                "    {",
                "        public DateTime OrderDate; // 未知",
                "        public decimal Amount; // 金额",
                "",
                "        public Customers customerId;",
                "",
                "        // orderlines.OrderId",
                "",
                "        // text",
                "        // text",
                "",
                "    }",
                "}"), result);
        }

        [Theory]
        [InlineData("<c:template name=\"Map\" type=\"XML\" />", "<!--|//|// Generate By CodeMaker|//|// 模板名称：Map|//|-->|")]
        [InlineData("<c:template name=\"Map\" type=\"vb\" />|${~tableName}|<c:template name=\"Map\" />|x", "|Orders|x|")]
        [InlineData("<c:foreach item=\"column\" length=\"2\">|${~columnName}=${~columnLength}|</c:foreach>", "OrderId=0|CustomerId=0||")]
        [InlineData("<c:foreach item=\"column\" startIndex=\"x\" length=\"x\">|${~columnName}|</c:foreach>|end", "|end|")]
        [InlineData("<c:value name=\"tableName\" prefix=\"I\" rule=\"camel\" /> <c:value name=\"tableName\" rule=\"pascal\" replace=\"O,o\" /> <c:value key=\"none\" prefix=\"p\" />", "Iorders Orders |")]
        [InlineData("<c:value name=\"tableName\" length=\"2\" />,<c:value name=\"tableName\" length=\"-9\" />", "Orders,Orders|")]
        [InlineData("a|<c:variable key=\"k\" value=\"v\" /><c:filename name=\"f\" />|<c:value key=\"k\" name=\"tableName\" />|<c:foreach item=\"text\">|never closed", "a|v|")]
        public void TagsRenderAsTheirAttributesSay(string contents, string expected)
        {
            Assert.Equal(expected.Replace("|", Environment.NewLine), Render(contents));
        }

        /// <summary>
        /// A non-numeric times throws, while the non-numeric startIndex above did not; a repeated
        /// variable key, ${~columnName} outside a column loop, and the two script cases each throw
        /// the listed exception type.
        /// </summary>
        [Theory]
        [InlineData("<c:foreach item=\"text\" times=\"two\">|x|</c:foreach>", typeof(FormatException))]
        [InlineData("<c:variable key=\"k\" value=\"1\" />|<c:variable key=\"k\" value=\"2\" />", typeof(ArgumentException))]
        [InlineData("${~columnName}", typeof(KeyNotFoundException))]
        [InlineData("<c:script path=\"data/columns.py\" variables=\"{Columns:;table:x}\" />", typeof(KeyNotFoundException))]
        [InlineData("<c:script path=\"data/columns.py\" variables=\"{table}\" result=\"result\" />", typeof(ArgumentOutOfRangeException))]
        public void FaultyTemplatesThrow(string contents, Type exception)
        {
            // data/columns.py resolves against this folder.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            Assert.Throws(exception, () => Render(contents));
        }

        [Fact]
        public void MissingTemplateFileThrows()
        {
            string fileName;
            Assert.Throws<FileNotFoundException>(() => new TextTemplate().ExecuteTemplate("no-such.template", Orders(), out fileName));
            // ForeachColumnTemplate.ExecuteTemplate throws even for a template file that exists.
            Assert.Throws<NotImplementedException>(() => new ForeachColumnTemplate().ExecuteTemplate("data/Entity.template", Orders(), out fileName));
        }
    }
}
