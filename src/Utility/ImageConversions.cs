using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Zenranix.Modeler.Utility
{
    /// <summary>Images for WPF views from where they are kept.</summary>
    public static class ImageConversions
    {
        /// <summary>
        /// The image at the URL (http(s), file or pack), loaded as WPF loads bitmaps (a web image
        /// appears once downloaded); null when there is no URL or it is not an absolute one.
        /// </summary>
        public static ImageSource FromUrl(string url)
        {
            Uri uri;
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
                return null;
            return new BitmapImage(uri);
        }
    }
}
