namespace Talbero.CodeMaker.Core.DB
{
    /// <summary>
    /// A database plug-in: names the database type it serves and hands out its utility, schema
    /// reader and data-access objects.
    /// </summary>
    public interface IDBPlugInSupport
    {
        string DatabaseType
        {
            get;
        }

        IDBUtility DbUtility
        {
            get;
        }

        IDBSchema DbSchema
        {
            get;
        }

        IDBDAL DbDal
        {
            get;
        }
    }
}
