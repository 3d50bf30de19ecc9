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
    
        /// <summary>
        /// A grey copy of the image (luminance weights), keeping its transparency.
        /// </summary>
        public static Image Grayscale(this Image image)
        {
            var result = new Bitmap(image.Width, image.Height);
            var matrix = new ColorMatrix(new[]
            {
                new[] { 0.299f, 0.299f, 0.299f, 0, 0 },
                new[] { 0.587f, 0.587f, 0.587f, 0, 0 },
                new[] { 0.114f, 0.114f, 0.114f, 0, 0 },
                new float[] { 0, 0, 0, 1, 0 },
                new float[] { 0, 0, 0, 0, 1 }
            });
            using (var attributes = new ImageAttributes())
            using (var graphics = Graphics.FromImage(result))
            {
                attributes.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                graphics.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height),
                    0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
            }
            return result;
        }

        /// <summary>
        /// A copy of the image with the overlay (e.g. a status mark) drawn over it.
        /// </summary>
        public static Image Overlay(this Image image, Image overlay)
        {
            var result = new Bitmap(image.Width, image.Height);
            using (var graphics = Graphics.FromImage(result))
            {
                graphics.DrawImage(image, 0, 0, image.Width, image.Height);
                graphics.DrawImage(overlay, 0, 0, image.Width, image.Height);
            }
            return result;
        }
}
}
