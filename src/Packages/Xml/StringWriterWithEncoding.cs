using System.IO;
using System.Text;

namespace Zenranix.Modeler.Packages.Xml
{
    /// <summary>
    /// A StringWriter that reports the given encoding, so that an XmlSerializer writing through it
    /// declares that encoding (a plain StringWriter always says UTF-16).
    /// </summary>
    public class StringWriterWithEncoding : StringWriter
    {
        private readonly Encoding encoding;

        public StringWriterWithEncoding(StringBuilder builder, Encoding encoding)
            : base(builder)
        {
            this.encoding = encoding;
        }

        public override Encoding Encoding
        {
            get { return encoding; }
        }
    }
}
