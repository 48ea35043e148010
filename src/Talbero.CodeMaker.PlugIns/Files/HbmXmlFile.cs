/*
 * Describes the NHibernate mapping file type: a display description, the "hbm.xml" extension
 * without a leading dot, and UTF-8 encoding.
 */
using System.Text;
using Talbero.CodeMaker.Core.Files;

namespace Talbero.CodeMaker.PlugIns.Files
{
    public class HbmXmlFile : FileSupport
    {
        public override string FileDescription
        {
            get { return "NHibernate映射配置文件"; }
        }

        public override string FileExt
        {
            get { return "hbm.xml"; }
        }

        public override Encoding Encode
        {
            get { return Encoding.UTF8; }
        }
    }
}
