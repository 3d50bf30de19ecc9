/*
 * Converts between image identifiers, images and Base64 text; ToImageBase64 builds on ToImage, and
 * both directions return empty or null instead of failing.
 */
using System;
using System.Drawing;
using System.IO;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.Images
{
	public static class ImageUtil
	{
		public static Image ToImage(this ImageIdentifier imageId, IHasContext context)
		{
			MxImage model = imageId.ApplyResolve<MxImage>(context);
			if (model == null)
				return null;
			return model.Image;
		}

		public static string ToImageBase64(this ImageIdentifier imageId, IHasContext context)
		{
			if (imageId == null)
				return string.Empty;
			Image image = imageId.ToImage(context);
			if (image == null)
				return string.Empty;
			byte[] imageBytes;
			using (var ms = new MemoryStream())
			{
				// Saving with RawFormat keeps the image's own encoding rather than re-encoding it
				// to a fixed format.
				image.Save(ms, image.RawFormat);
				imageBytes = ms.ToArray();
			}
			string base64String = Convert.ToBase64String(imageBytes);
			return base64String;
		}

		public static Image FromBase64String(string base64String)
		{
			if (String.IsNullOrEmpty(base64String)) return null;

			try
			{
				var bytes = Convert.FromBase64String(base64String);
				// The stream is left open because an Image built by FromStream reads from it for
				// its whole lifetime.
				var ms = new MemoryStream(bytes);
				return Image.FromStream(ms);
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
