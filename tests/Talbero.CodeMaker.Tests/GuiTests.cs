/*
 * Drives the WinForms database and about dialogs, and the DBModal connection-string round trip.
 * Field reads a form's private control fields through reflection, so tests can check what the form
 * shows without public accessors. Modal builds the single set of SQL Server settings that both the
 * DBForm test and the round-trip test pass through DBModal.ToString.
 */
using System.Reflection;
using System.Windows.Forms;
using Talbero.CodeMaker.GUI.Codes;
using Talbero.CodeMaker.GUI.Forms;
using Talbero.CodeMaker.GUI.Modal;
using Talbero.CodeMaker.GUI.Utils;
using Xunit;

namespace Talbero.CodeMaker.Tests
{
    public class GuiTests
    {
        private static T Field<T>(Form form, string name)
        {
            // GetField returns null for a name the form's type does not declare, so a misspelt
            // control name fails here as a NullReferenceException.
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        private static DBModal Modal(bool isWindowsAuthz)
        {
            DBModal modal = new DBModal();
            modal.DatabaseType = "mssql";
            modal.DataSource = "127.0.0.1,14330";
            modal.User = "sa";
            // The password holds ';' and '=', the separators of a connection string, so the round
            // trips below pass only if those characters survive ToString and parsing.
            modal.Pwd = "p;w=d";
            modal.IsWindowsAuthz = isWindowsAuthz;
            return modal;
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DBFormLoadsTheSavedSettings(bool isWindowsAuthz)
        {
            // The settings are saved through XmlMgt before the form exists, so the form has them
            // to load when it is shown.
            new XmlMgt().SetConnString("mssql", Modal(isWindowsAuthz).ToString());
            using (DBForm form = new DBForm())
            {
                form.Show();
                Field<RadioButton>(form, "radMssql").Checked = true;
                // Pumps pending window messages so the radio button's handlers have filled the
                // boxes before the asserts read them.
                Application.DoEvents();
                Assert.Equal("127.0.0.1,14330", Field<TextBox>(form, "txtMSSQL_DataSource").Text);
                Assert.Equal("sa", Field<TextBox>(form, "txtMSSQL_UserName").Text);
                Assert.Equal("p;w=d", Field<TextBox>(form, "txtMSSQL_Password").Text);
                Assert.Equal(isWindowsAuthz, Field<RadioButton>(form, "radMSSQL_AuthzWindows").Checked);
                // With Windows authentication the user and password boxes are read-only; otherwise
                // they are editable.
                Assert.Equal(isWindowsAuthz, Field<TextBox>(form, "txtMSSQL_UserName").ReadOnly);
                Assert.Equal(isWindowsAuthz, Field<TextBox>(form, "txtMSSQL_Password").ReadOnly);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DBModalComesBackFromItsConnectionString(bool isWindowsAuthz)
        {
            DBModal modal = new DBModal("mssql", Modal(isWindowsAuthz).ToString());
            Assert.Equal("mssql", modal.DatabaseType);
            Assert.Equal("127.0.0.1,14330", modal.DataSource);
            Assert.Equal("sa", modal.User);
            Assert.Equal("p;w=d", modal.Pwd);
            Assert.Equal(isWindowsAuthz, modal.IsWindowsAuthz);
            // A null connection string leaves DataSource empty instead of throwing.
            Assert.Equal("", new DBModal("mssql", null).DataSource);
        }

        [Fact]
        public void AboutFormShowsTheVersion()
        {
            using (AboutForm form = new AboutForm())
            {
                form.Show();
                string version = typeof(AboutForm).Assembly.GetName().Version.ToString(3);
                Assert.Equal("代码生成工具 " + version, Field<Label>(form, "lblSoftwareName").Text);
            }
        }

        [Fact]
        public void TestConnectionFailsWhereNothingListens()
        {
            // Nothing listens on loopback port 1, and Connect Timeout=5 caps the wait; the call
            // must return false rather than throw.
            Assert.False(DBMgt.MSSQL_TestConnection("Data Source=127.0.0.1,1;User ID=sa;Password=x;Connect Timeout=5"));
        }
    }
}
