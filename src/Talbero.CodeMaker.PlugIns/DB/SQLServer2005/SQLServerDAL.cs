using Talbero.CodeMaker.Core.DB;

namespace Talbero.CodeMaker.PlugIns.DB.SQLServer2005
{
    /// <summary>
    /// Data-access layer of the SQL Server 2005 plug-in. IDBDAL has no members yet.
    /// </summary>
    public class SQLServerDAL : IDBDAL
    {
    }
}
