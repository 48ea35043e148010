/*
 * Wraps one database name in a settable property; the name is stored as given and stays null until
 * set.
 */
namespace Talbero.CodeMaker.Core.Model
{
    /// <summary>
    /// A database on the server.
    /// </summary>
    public class DatabaseModal
    {
        private string databaseName;

        public string DatabaseName
        {
            get
            {
                return databaseName;
            }
            set
            {
                databaseName = value;
            }
        }
    }
}
