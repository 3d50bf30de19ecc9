/*
 * Document holding an ordered, undo-aware list of images, plus the identifier type that names
 * them. Callers read through a read-only view and change the list with AddImage and DeleteImage;
 * AddImage also reparents the image inside an undo step. Check reports duplicate names regardless
 * of case and then each image's own name problems.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Gui;
using System.Windows.Forms;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.Images {
	[ModelClass("Images", "ImageCollection")]
	public class MxImageCollection : NamedDocument {		
		private readonly UndoAwareList<MxImage> images;
		
		public MxImageCollection(FolderBase container, string name) : base(container, name) {
			images = new UndoAwareList<MxImage>(this);
		}
		
		[UsedImplicitly]
		protected MxImageCollection(FolderBase container)
			: this(container, "") {
		}
		
		/// <summary>
		/// The persisted view of the same list: storage goes through this property, while other
		/// code uses Images.
		/// </summary>
		[Browsable(false)]
		[ModelProperty("Images", RetentionType.Required, Mergeable = true)]
		protected UndoAwareList<MxImage> DbImages {
			get {
				return images;
			}
		}

		[Browsable(false)]
		public ReadOnlyList<MxImage> Images {
			get {
				return images.ReadOnly();
			}
		}
		
		[Browsable(false)]
		public ImageCollectionIdentifier Identifier {
			get {
				return new ImageCollectionIdentifier(GetModule().Identifier, Name);
			}
		}
		
		/// <summary>
		/// Returns a fresh list on every call, so callers can keep it while the collection changes.
		/// </summary>
		public List<string> GetImageNames() {
			return images.Select(image => image.Name).ToList();
		}
		
		public void AddImage(MxImage image) {
			UndoManager.Do(this, "add image", () => {
								  image.Container = this;
								  images.Add(image);
			              	});
		}
		public void DeleteImage(MxImage image) {
			images.Remove(image);
		}

		public override void Check(Problems problems) {
			base.Check(problems);
			// Names differing only in case, such as 'Logo' and 'logo', count as duplicates here.
			var duplicates = GetImageNames().Duplicates(s => s, StringComparer.InvariantCultureIgnoreCase);
			foreach (var duplicate in duplicates) {
				problems.AddError("Duplicate image name '{0}'.", duplicate).At(this);
			}
			foreach (var image in Images) {
				image.Check(problems);
			}
		}
		public override string GetHelpPageName() {
			return "Images";
		}
	}

	[Editor(typeof(ImageUITypeEditor), typeof(UITypeEditor))]
	public class ImageIdentifier : IdentifierWithParent<ImageIdentifier, MxImage, MxImageCollection>	{
		public ImageIdentifier(Identifier<MxImageCollection> parentId, string name) : base(parentId, name) {
		}

		[FromStorage]
		public static new ImageIdentifier FromString(string text) {
			var split = text.Split('.').ToList();
			if (split.Count == 2) {
				split.Insert(1, "Images");
				text = split.Separated(".");
			} 
			return FromString<ImageIdentifier>(
				text,
				typeof(ModuleIdentifier),
				typeof(ImageCollectionIdentifier));
		}

		/// <summary>
		/// The images of one collection form the scope in which names must be resolved.
		/// </summary>
		protected override IEnumerable<MxImage> GetObjectsInSameScope(MxImageCollection parent) {
			return parent.Images;
		}
	}
}
