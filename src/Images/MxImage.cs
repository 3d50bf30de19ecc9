/*
 * Model object for one named image inside an image collection. The picture is persisted as encoded
 * bytes in ImageData and decoded lazily into a cached Image. Building one from an Image encodes it
 * at once and keeps that Image as the cache. Renames go through the refactoring path against the
 * sibling names, and the identifier combines the collection's identifier with the name.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using System.Drawing;

namespace Zenranix.Modeler.Images {
	[ModelClass("Images", "Image"), UINameAttribute("Image")]
	[FocusObject]
	[DebuggerDisplay("MxImage {Name} of type {Format}")]
	public class MxImage : DocumentObject<MxImageCollection>, IIdentifiable, INamedObject, IDeletable, ICustomPropertiesProvider {
		
		public MxImage(MxImageCollection container, string name, Image image)
			: base(container) { 
			Name = name;
			// The image is stored in its own raw format, so a loaded PNG is kept as PNG bytes; the
			// storage constructor passes null and leaves ImageData for storage to fill.
			ImageData = image == null ? null : PrintImage(image);
			_cachedImage = image;
		}

		[UsedImplicitly]
		private MxImage(MxImageCollection container) : this(container, "", null) {}

		private static readonly NameConfig nameConfig = NameConfig.AllowReservedWordsConfig;
		[ModelProperty("Name", RetentionType.Required)]
		public string Name { get; protected set; }
		private Image _cachedImage;
		/// <summary>
		/// Decodes ImageData on first access and then reuses the result; with no bytes it returns
		/// null.
		/// </summary>
		public Image Image {
			get {
				if (_cachedImage == null && ImageData != null)
				{
					_cachedImage = ParseImage(ImageData);
				}
				return _cachedImage;
			}
		}

		[ModelProperty("Image", RetentionType.Required)]
		protected byte[] ImageData { set; get; }

		/// <summary>
		/// Transient value derived from the decoded image: four known formats map to short names
		/// and anything else gives an empty string.
		/// </summary>
		[ModelProperty("Format", RetentionType.Transient)]
		public string Format {
			get {
				if (Image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Bmp)) return "bmp";
				if (Image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg)) return "jpg";
				if (Image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif)) return "gif";
				if (Image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Png)) return "png";
				return "";
			}
		}

		[ModelProperty("QualifiedName", RetentionType.Transient)]
		public string QualifiedName {
			get {
				return Identifier.ToString();
			}
		}
		
		public ImageIdentifier Identifier {
			get {
				return new ImageIdentifier(Container.Identifier, Name);
			}
		}

	    /// <summary>
	    /// Refactoring.Rename receives both a setter and a restore action so it can apply the name
	    /// or roll it back. The check runs against the collection's current names using nameConfig,
	    /// which allows reserved words.
	    /// </summary>
	    public bool Rename(ActionMode mode, string newName) {
	    	var oldName = Name;
	        return Refactoring.Rename(mode, this, nameConfig, Name, newName, Container.GetImageNames(), () => Name = newName, () => Name = oldName);
	    }

		Identifier IIdentifiable.Identifier {
			get { return Identifier; }
		}

		internal void Check(Problems problems) {
			problems.CheckName(nameConfig, this, Name);
		}

		private static Image ParseImage(byte[] bytes)
		{
			return Image.FromStream(new System.IO.MemoryStream(bytes));
		}
		private static byte[] PrintImage(Image image)
		{
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
			{
				image.Save(ms, image.RawFormat);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Sets the name with no checks or reference updates; the editor's move uses it on fresh
		/// copies before they are added to their target collection.
		/// </summary>
		internal void UnsafeRename(string newName) {
			Name = newName;
		}

		public bool CanBeDeleted() {
			return true;
		}

		public void Delete() {
			Container.DeleteImage(this);
		}

		public ICustomTypeDescriptor GetCustomProperties() {
			return PropertiesControl.GetCustomTypeDescriptor(new ImageForm(this), this);
		}
	}
}
