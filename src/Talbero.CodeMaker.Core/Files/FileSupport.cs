using System.Text;

namespace Talbero.CodeMaker.Core.Files
{
    /// <summary>
    /// A type of generated file: its description, extension and the encoding it is written in.
    /// </summary>
    public abstract class FileSupport
    {
        public abstract string FileDescription
        {
            get;
        }

        public abstract string FileExt
        {
            get;
        }

        public abstract Encoding Encode
        {
            get;
        }
    }
}
