/*
 * Describes C# source output: the extension "cs" without a dot, a fixed description, and
 * Encoding.Unicode (UTF-16 little-endian) for the written text.
 */
using System.Text;
using Talbero.CodeMaker.Core.Files;
namespace Talbero.CodeMaker.PlugIns.Files
{
    public class CSFile : FileSupport
    {
        public override string FileDescription
        {
            get { return "C#源代码文件"; }
        }

        public override string FileExt
        {
            get { return "cs"; }
        }
        public override Encoding Encode
        {
            get { return Encoding.Unicode; }
        }
    }
}
