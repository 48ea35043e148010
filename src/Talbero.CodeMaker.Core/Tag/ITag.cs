namespace Talbero.CodeMaker.Core.Tag
{
    /// <summary>
    /// A template tag: renders its tag text for a value (a table, a column or nothing).
    /// </summary>
    public interface ITag
    {
        string Process(string tagStr, object value);
    }
}
