using System.Web;

namespace Zenranix.Modeler.Utility
{
    public static class FileExtensionConverter
    {
        /// <summary>
        /// The MIME type of files with the given extension (".png"); application/octet-stream
        /// for an unknown or empty extension.
        /// </summary>
        public static string ToMimeType(string extension)
        {
            return MimeMapping.GetMimeMapping("file" + extension);
        }
    }
}
