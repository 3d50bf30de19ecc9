using System.IO;

namespace Zenranix.Modeler.Utility
{
    public static class StreamUtil
    {
        /// <summary>
        /// The rest of the stream, in memory, without the new lines before its first '&lt;': an XML
        /// file that starts with an empty line would otherwise be refused (its declaration must come first).
        /// </summary>
        public static Stream FilterNewLines(this Stream stream)
        {
            var result = new MemoryStream();
            bool started = false;
            int b;
            while ((b = stream.ReadByte()) >= 0)
            {
                if (!started && (b == '\r' || b == '\n'))
                    continue;
                started = true;
                result.WriteByte((byte)b);
            }
            result.Position = 0;
            return result;
        }
    }
}
