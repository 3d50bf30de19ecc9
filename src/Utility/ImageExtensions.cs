using System.Drawing;
using System.Drawing.Imaging;

namespace Zenranix.Modeler.Utility
{
    public static class ImageExtensions
    {
        /// <summary>
        /// A copy of the image drawn with the given opacity (0 invisible, 1 unchanged), e.g. for the
        /// icons of excluded documents.
        /// </summary>
        public static Image Transparent(this Image image, float opacity)
        {
            var result = new Bitmap(image.Width, image.Height);
            var matrix = new ColorMatrix { Matrix33 = opacity };
            using (var attributes = new ImageAttributes())
            using (var graphics = Graphics.FromImage(result))
            {
                attributes.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                graphics.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height),
                    0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
            }
            return result;
        }
    }
}
