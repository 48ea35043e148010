namespace Talbero.CodeMaker.Core.DB
{
    /// <summary>
    /// A plug-in's data-access layer. No member of it is called yet.
    /// </summary>
    public interface IDBDAL
    {
    }
}
