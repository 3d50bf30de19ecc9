using System.Windows.Media;

namespace Zenranix.Modeler.AppStoreConnector
{
    /// <summary>A screenshot of an App Store app, loaded from its URL.</summary>
    public class MxScreenshot
    {
        public MxScreenshot(ImageSource image)
        {
            Image = image;
        }

        public ImageSource Image { get; private set; }
    }
}
