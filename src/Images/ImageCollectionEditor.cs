/*
 * Shows the images of one image collection in a details list and lets the user add, rename,
 * delete, find usages of, and move images to another collection. The list is rebuilt from the
 * collection on load and on each RebuildContents call, with a fresh ImageList whose positions
 * match the order the items were created in. Adding images instead appends items and bitmaps in
 * place, so the indices stay aligned. Model changes go through UndoManager.Do or the image's own
 * rename, and button states are recomputed after every selection change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using System.IO;

namespace Zenranix.Modeler.Images {
	public partial class ImageCollectionEditor : TabbedEditorControl {
		private readonly MxImageCollection imageCollection;
		/// <summary>
		/// Set only while a label edit's Rename runs, so any RebuildContents call in that window
		/// leaves the list alone instead of clearing and recreating the items while the edit is
		/// being committed.
		/// </summary>
		private bool ignoreRebuildContents;
		/// <summary>
		/// Read once from the owning module at construction; it gates Add and F2 renaming and is
		/// not re-read later.
		/// </summary>
		private readonly bool moduleEditable;
		
		public ImageCollectionEditor(MxImageCollection imageCollection)
			: base(imageCollection) {
			InitializeComponent();
			
			this.imageCollection = imageCollection;
			moduleEditable = imageCollection.GetModule().IsEditable;			
			DisenableButtons();
		}
		
		/// <summary>
		/// Add needs an editable module, and Find usages needs exactly one selected item; Move and
		/// Delete share whatever CanDelete reports for the current selection.
		/// </summary>
		private void DisenableButtons() {
			btnAdd.Enabled = moduleEditable;
			btnFindReferences.Enabled = lstImages.SelectedItems.Count == 1;
			btnMove.Enabled = btnDelete.Enabled = CanDelete();
		}

		/// <summary>
		/// Rebuilds everything from the collection, so item i always points at bitmap i in the new
		/// ImageList; for example three images give items with image indices 0, 1 and 2.
		/// </summary>
		private void RefreshListView() {
			lstImages.SuspendLayout();
			lstImages.SelectedItems.Clear();

			var imageList = new ImageList();
			imageList.ColorDepth = ColorDepth.Depth32Bit;
			
			var items = new List<ListViewItem>();
			foreach (var image in imageCollection.Images) {
				imageList.Images.Add(image.Image);
				// items.Count is read before the add, so it equals the ImageList slot just filled;
				// the ascending sort reorders rows, but each item keeps its own image index.
				items.Add(NewListViewItem(image, items.Count));
			}
			
			lstImages.Items.Clear();
			lstImages.Items.AddRange(items.ToArray());
			
			lstImages.SmallImageList = imageList;

			lstImages.ResumeLayout();
		}

		/// <summary>
		/// The row shows the name as its label and the format and size as subitems, so a 16 by 16
		/// PNG shows 'png' and '16x16'; Tag keeps the MxImage so the handlers can get back to the
		/// model object.
		/// </summary>
		private static ListViewItem NewListViewItem(MxImage mxImage, int index) {
			return new ListViewItem(mxImage.Name, index) {
				Tag = mxImage,
				SubItems = {
                		mxImage.Format,
                		mxImage.Image.Width + "x" + mxImage.Image.Height
				}
			};
		}

		/// <summary>
		/// Adds every chosen file as an image in a single undoable step, selecting the new rows and
		/// scrolling to the first one.
		/// </summary>
		private void btnAdd_Click(object sender, EventArgs e) {
			if (openFileDialog.ShowDialog() != DialogResult.OK) {
				return;
			}
			UndoManager.Do(Document, "add image(s)", () => {
			                                         	var newListViewItems = new List<ListViewItem>();
			                                         	lstImages.SelectedIndices.Clear();
			                                         	var images = new List<Image>();
			    												 var usages = ModelerGui.Instance.Project.CollectUsages();
			                                         	Func<string, Identifier> validation = n => new ImageIdentifier(imageCollection.Identifier, n);
			                                         	foreach (var fileName in openFileDialog.FileNames) {
			                                         		// The base name is the file name without extension
			                                         		// with invalid characters replaced, so 'add.png'
			                                         		// gives 'add'. GetImageNames is called again for
			                                         		// each file after the previous AddImage, so two
			                                         		// files with the same name in one batch still get
			                                         		// distinct names.
			                                         		var uniqueName = usages.GetUniqueName(NameUtil.ReplaceInvalidChars(Path.GetFileNameWithoutExtension(fileName), false), imageCollection.GetImageNames(), validation);
			                                         		// The bytes are copied into memory first, so the
			                                         		// image depends on the memory stream rather than on
			                                         		// the file.
			                                         		var imageStream = new MemoryStream(File.ReadAllBytes(fileName));
			                                         		var image = Image.FromStream(imageStream);
			                                         		var mxImage = new MxImage(imageCollection, uniqueName, image);
			                                         		imageCollection.AddImage(mxImage);
			                                         		images.Add(mxImage.Image);
			                                         		// Indices continue after the current ImageList
			                                         		// count: with 5 bitmaps already present, the new
			                                         		// items get 5, 6 and so on, and the bitmaps are
			                                         		// appended below in the same order.
			                                         		var newListViewItem = NewListViewItem(mxImage, lstImages.SmallImageList.Images.Count + newListViewItems.Count);
			                                         		newListViewItems.Add(newListViewItem);
			                                         		newListViewItem.Selected = true;
			                                         	}
			                                         	lstImages.Items.AddRange(newListViewItems.ToArray());
			                                         	lstImages.SmallImageList.Images.AddRange(images.ToArray());
			                                         	if (newListViewItems.Count > 0) {
			                                         		lstImages.EnsureVisible(newListViewItems[0].Index);
			                                         	}
			                                         });
		}
		
		private void btnDelete_Click(object sender, EventArgs e)	{
			Delete();
		}
		
		private void ImageLibrary_Load(object sender, EventArgs e) {
			RefreshListView();
		}
		
		private void lstImages_KeyDown(object sender, KeyEventArgs e) {
			// F2 starts an in-place rename only for a single selected item in an editable module;
			// Ctrl+A selects every row.
			if (e.KeyData == Keys.F2 && moduleEditable && lstImages.SelectedItems.Count == 1) {
				lstImages.SelectedItems[0].BeginEdit();
			}
			if (e.KeyData == (Keys.A | Keys.Control)) {
				foreach (ListViewItem item in lstImages.Items) {
					item.Selected = true;
				}
			}
		}

		/// <summary>
		/// A null label means the edit was cancelled, so nothing is renamed. Otherwise the trimmed
		/// name goes through Rename with CheckAndDo, and the label reverts if the rename is
		/// refused.
		/// </summary>
		private void lstImages_AfterLabelEdit(object sender, LabelEditEventArgs e) {
			if (e.Label == null) {
				e.CancelEdit = true;
				return;
			}
			var newName = e.Label.Trim();
			var image = (MxImage) lstImages.Items[e.Item].Tag;
			ignoreRebuildContents = true;
			if (!image.Rename(ActionMode.CheckAndDo, newName)) {
				e.CancelEdit = true;
			}
			ignoreRebuildContents = false;
		}

		public override string TabTitle {
				get { return TabbedControl.GetDocumentTabTitle(imageCollection); }
		}

		public override void RebuildContents() {
			// Skipped while a rename started from this list is in progress.
			if (!ignoreRebuildContents) {
				RefreshListView();
			}
		}

		private void btnFindReferences_Click(object sender, EventArgs e) {
			if (lstImages.SelectedItems.Count != 1) return;
			new UsageFinder().FindUsages((MxImage) lstImages.SelectedItems[0].Tag);
		}

		private void lstImages_SelectedIndexChanged(object sender, EventArgs e) {
			// Publishes the model objects behind the selected rows as the current selection before
			// updating the buttons.
			Selection.SetMany(lstImages.SelectedItems.Cast<ListViewItem>().Select(i => i.Tag));
			DisenableButtons();
		}

		/// <summary>
		/// Each selected image is copied into a chosen user-module collection under a name unique
		/// there. References are renamed to the copies, and the originals are then deleted, all in
		/// one undo step on this collection.
		/// </summary>
		private void btnMove_Click(object sender, EventArgs e) {
			var images = new List<MxImage>();
			foreach (ListViewItem item in lstImages.SelectedItems) {
				images.Add((MxImage)item.Tag);
			}
			var targetCollection = CommonSelectors.SelectDocument<MxImageCollection>(imageCollection, null, false, null, null, ModuleCategory.User);
			if (!targetCollection.HasValue) {
				return;
			}
			// Target images sharing a name with a moved image; if there are any, the user is
			// warned that they will be renamed and may cancel.
			var existingImages = targetCollection.Value.Images.Where(i => images.Any(i2 => i2.Name == i.Name)).ToList();
			if (existingImages.Count > 0) {
				var question = "Some image names are already in use in the image collection '" + targetCollection.Value.Name + "'. If you proceed, the moved images will be renamed. " + Environment.NewLine + Environment.NewLine +
					"The duplicate image names are: " + existingImages.Select(i => "'" + i.Name + "'").CommasAnd(" and ");
				if (!Dialogs.AskConfirmation(question)) {
					return;
				}
			}
			// existingNames grows with each copy, so two moved images cannot end up with the same
			// new name even when compared without regard to case.
			var existingNames = targetCollection.Value.Images.Select(i => i.Name).ToList();
			var newImages = new Dictionary<MxImage, MxImage>();
			images.ForEach(image => {
									  var newImage = Replicator.MakeCopy(image, targetCollection.Value);
									  newImage.UnsafeRename(StringUtil.GetUniqueNameIgnoreCase(image.Name, existingNames));
									  existingNames.Add(newImage.Name);
									  newImages.Add(image, newImage);
			});
			// Each old identifier maps to the identifier of its copy, which now lives under the
			// target collection.
			var renames = images.ConvertAll(i => new IdentifierRename(i.Identifier, newImages[i].Identifier));
			var project = imageCollection.GetProject();
			// RenameWithoutUndo runs the callback that adds the copies to the target through
			// Updater, and only after that are the originals removed from this collection.
			UndoManager.Do(imageCollection, "delete moved images", () => {
				new Refactoring(project).RenameWithoutUndo(renames, () => {
					new Updater(project).UpdateDocument(targetCollection.Value, "move images", () => {
                        images.ForEach(i => targetCollection.Value.AddImage(newImages[i]));
                    }, true);
				}, null, true);
				foreach (var image in images) {
					imageCollection.DeleteImage(image);
				}
            });
        }
	}
}
