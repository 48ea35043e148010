namespace Talbero.CodeMaker.Core.Template
{
    /// <summary>
    /// A template that renders text for a value; fileName receives the output file name that the
    /// template gives, or null.
    /// </summary>
    public interface ITemplate
    {
        string TemplateName
        {
            get;
        }

        string ExecuteTemplate(string templatePath, object value, out string fileName);

        string ExecuteTemplateContents(string templatePath, string contents, object value, out string fileName);
    }
}
