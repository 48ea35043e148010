/*
 * Exposes the SQL Server 2000 plug-in. It reports the type key "mssql2000" and lazily creates one
 * utility object and one SQLServerSchema per plug-in instance. Every later read of those
 * properties returns the same object.
 */
using System;
using Talbero.CodeMaker.Core.DB;

namespace Talbero.CodeMaker.PlugIns.DB.SQLServer2000
{
    public class SQLServerPlugIn:IDBPlugInSupport
    {
        private IDBUtility dbUtility;
        private IDBSchema dbSchema;

        public string DatabaseType
        {
            get { return "mssql2000"; }
        }

        public IDBUtility DbUtility
        {
            get
            {
                // The null check is not locked, so two threads reading at once may each create an
                // object.
                if (dbUtility == null)
                {
                    dbUtility = new SQLServerUtility();
                }
                return dbUtility;
            }
        }

        public IDBSchema DbSchema
        {
            get
            {
                if (dbSchema == null)
                {
                    dbSchema = new SQLServerSchema();
                }
                return dbSchema;
            }
        }

        public IDBDAL DbDal
        {
            get { throw new NotImplementedException(); }
        }
    }
}
