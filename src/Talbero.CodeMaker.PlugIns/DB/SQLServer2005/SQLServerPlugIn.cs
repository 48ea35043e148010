/*
 * Supplies the SQL Server 2005 database plug-in. Each of the utility, schema and data-access
 * components is created the first time its property is read, and that same instance is returned
 * for the life of this plug-in object. DatabaseType reports the fixed identifier "mssql2005".
 */
using Talbero.CodeMaker.Core.DB;
using Talbero.CodeMaker.PlugIns.DB.SQLServer2005;
namespace Talbero.CodeMaker.PlugIns.DB.SQLServer2005
{
    public class SQLServerPlugIn : IDBPlugInSupport
    {
        private IDBUtility dbUtility;
        private IDBSchema dbSchema;
        private IDBDAL dbDal;

        public IDBUtility DbUtility
        {
            get
            {
                if (dbUtility == null)
                    dbUtility = new SQLServerUtility();
                return dbUtility;
            }
        }
        public IDBSchema DbSchema
        {
            get
            {
                if (dbSchema == null)
                    dbSchema = new SQLServerSchema();
                return dbSchema;
            }
        }
        public IDBDAL DbDal
        {
            get
            {
                if (dbDal == null)
                    dbDal = new SQLServerDAL();
                return dbDal;
            }
        }
        public string DatabaseType
        {
            get
            {
                return "mssql2005";
            }
        }
    }
}
