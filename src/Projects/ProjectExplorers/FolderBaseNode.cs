/*
 * Holds the tree behaviour shared by explorer nodes for folder-like containers, meaning plain
 * folders and modules. Subclasses fill their child list with AddFolderBaseChildren before calling
 * the constructor. The context menu offers add, import, rename and delete only when the owning
 * module is editable, and adds extra entries when the container is a Module. The add handlers
 * create a document or folder in the container, then select it in the explorer control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Packages;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Projects.ProjectExplorers
{
	internal abstract class FolderBaseNode : DefaultProjectExplorerNode {
		/// <summary>
		/// The container this node represents; every menu action and the drop target act on it.
		/// </summary>
		private readonly IFolder folderBase;

		protected FolderBaseNode(IFolder folderBase, string label, Image icon, bool isDraggable, IList<ProjectExplorerNode> children, ProjectExplorerTreeInfo info)
			: base(folderBase, label, icon, isDraggable, children, info) {
			this.folderBase = folderBase;
		}

		/// <summary>
		/// Appends subfolders sorted by name, then, except for the new-document form, local
		/// documents sorted by name, excluded ones included. Each document node is built by the
		/// registry entry for its document type. Example: subfolders "b" and "a" with document "c"
		/// give a, b, c after any entries the caller already added.
		/// </summary>
		protected static void AddFolderBaseChildren(bool forNewDocumentForm, IFolder folderBase, List<ProjectExplorerNode> children, ProjectExplorerTreeInfo info) {
			children.AddRange(folderBase.Folders
				.OrderBy(f => f.Name)
				.Select(f => (ProjectExplorerNode)FolderNode.New(forNewDocumentForm, f, info)));

			// The new-document form only needs target folders, so documents are skipped.
			if (forNewDocumentForm)
				return;

			children.AddRange(folderBase.LocalDocumentsIncludingExcluded
				.OrderBy(d => d.Name)
				.Select(d => PluginBase<DocumentTypeRegistry>.Instance.Get(d).CreateDocumentNode(d, info)));
		}

		public override void ContextMenuOpening(ProjectExplorerControl control, List<ToolStripItem> items) {
			bool isEditable = folderBase.GetModule().IsEditable;
			if (isEditable) {
				items.Add(GetAddItem(control, folderBase));
				items.Add(new ToolStripMenuItem("Import document package...", importIcon, (s, e) => new DocumentPackageImporter(folderBase).SelectAndImportDocument()));
				items.Add(new ToolStripSeparator());
				items.Add(new ToolStripMenuItem("Rename...", renameIcon, (s, e) => Rename(), Keys.F2));
				items.Add(new ToolStripMenuItem("Delete", deleteIcon, (s, e) => Delete(), Keys.Delete));
			}

			// Module entries need a Module instance. Finding usages of the module is offered even
			// when the module is not editable.
			Module module = folderBase as Module;
			if (module != null) {
				if (isEditable) {
					items.Add(new ToolStripSeparator());
					items.Add(new ToolStripMenuItem("Export module package...", exportIcon, (s, e) => PackageExporter.ExportModule(module)));
					items.Add(new ToolStripSeparator());
				}

				items.Add(new ToolStripMenuItem("Find usages of this module", findAllReferencesIcon, (s, e) => new UsageFinder().FindUsages(module)));

				if (isEditable) {
					items.Add(new ToolStripMenuItem("Find usages of other user modules by this module", null, (s, e) => new UsageFinder().FindExternalUsages(module)));
				}

				// Conversion to a normal module is offered only for a generated, non-system
				// module, and only when experimental features are on.
				if (ModelerGui.Instance.IncludeExperimentalFeatures) {
					items.Add(new ToolStripMenuItem("Properties", Resources.properties_active, (s, e) => EditProperties(module)));
					if (module.IsGenerated && !module.IsSystemModule) {
						items.Add(new ToolStripMenuItem("To normal module", ModuleNode.moduleIcon, (s, e) => ToNormalModule(module)));
					}
				}
			}

			// Runs last so the base class items follow these entries.
			base.ContextMenuOpening(control, items);
		}

		/// <summary>
		/// Makes the module editable and no longer generated, then adds it to its project again.
		/// </summary>
		private void ToNormalModule(Module module) {
			module.IsEditable = true;
			module.IsGenerated = false;
			module.GetProject().AddModule(module, true, true);
		}

		private void EditProperties(Module module) {
			AppstorePropertiesForm form = new AppstorePropertiesForm(module);
			FormSpecUtil.ShowDialog(form, "Properties of module " + module.Name, "", 640);
		}

		private ToolStripMenuItem GetAddItem(ProjectExplorerControl control, IFolder container) {
			ToolStripMenuItem addItem = new ToolStripMenuItem("Add");
			addItem.DropDownItems.Add(new ToolStripMenuItem("Document", UtilityIcons.New, (s, e) => ModelerGui.Instance.MenuFileNewDocument(container)));
			addItem.DropDownItems.Add(new ToolStripMenuItem("Folder", ImageRegistry.Get(typeof(Folder)), (s, e) => AddFolder(control, container)));
			addItem.DropDownItems.Add(new ToolStripSeparator());

			// Types in the "Common" category go straight under Add, followed by a separator; every
			// other category gets its own submenu. Within a category, types are listed by
			// ascending Weight.
			KeyValueList<List<INamedDocumentType>> categorized = PluginBase<DocumentTypeRegistry>.Instance.GetAllCategorized();
			foreach (KeyValuePair<string, List<INamedDocumentType>> category in categorized) {
				ToolStripMenuItem parent = addItem;
				if (category.Key != "Common") {
					parent = new ToolStripMenuItem(category.Key);
					addItem.DropDownItems.Add(parent);
				}

				foreach (INamedDocumentType documentType in category.Value.OrderBy(t => t.Weight)) {
					INamedDocumentType type = documentType;
					Image icon = ImageRegistry.Get(type.Type);
					parent.DropDownItems.Add(new ToolStripMenuItem(type.Name, icon, (s, e) => AddDocument(control, container, type)));
				}

				if (category.Key == "Common") {
					addItem.DropDownItems.Add(new ToolStripSeparator());
				}
			}

			return addItem;
		}

		private static void AddDocument(ProjectExplorerControl control, IFolder container, INamedDocumentType documentType) {
			Option<INamedDocument> document = AddDocumentOfType(container, documentType);
			if (document.HasValue) {
				control.SelectObject(document.Value);
			}
		}

		/// <summary>
		/// If the type creates no document, nothing is added and an empty option is returned.
		/// Otherwise the document is added to the container and opened for editing, and AddDocument
		/// then selects it.
		/// </summary>
		private static Option<INamedDocument> AddDocumentOfType(IFolder container, INamedDocumentType documentType) {
			Option<INamedDocument> created = documentType.CreateDocument(container);
			if (created.HasValue) {
				INamedDocument document = created.Value;
				container.AddDocument(document, true, true);
				DocumentUtil.Edit(document, null, true);
				return created;
			}
			return Option.Empty<INamedDocument>();
		}

		private void AddFolder(ProjectExplorerControl control, IFolder container) {
			IList<string> existingNames = container.GetFolderNames();
			// The default name avoids existing folder names regardless of case; the validator
			// rejects any name already in that list.
			NameEditorForm editor = new NameEditorForm("Add Folder", StringUtil.GetUniqueNameIgnoreCase("Folder", existingNames));
			using (NameEditorForm form = editor.ValidateName(n => Result.Conditional(!existingNames.Contains(n), "A folder named '" + n + "' already exists at this location."))) {
				if (form.ShowDialog() != DialogResult.OK)
					return;

				IConcreteFolder folder = container.CreateAndSaveFolder(form.SelectedName);
				control.SelectObject(folder);
			}
		}

		/// <summary>
		/// Items dropped on this node go into the container itself.
		/// </summary>
		public override IFolder GetDropTarget() {
			return folderBase;
		}
	}
}
