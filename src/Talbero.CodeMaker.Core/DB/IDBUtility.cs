using System.Data.Common;

namespace Talbero.CodeMaker.Core.DB
{
    /// <summary>
    /// Holds a plug-in's connection string and makes connections from it.
    /// </summary>
    public interface IDBUtility
    {
        string ConnectionString
        {
            get;
            set;
        }

        DbConnection GetConnection();

        void CloseConnection();
    }
}
