/*
 * Represents a named document in the project explorer, labelled with its name in parentheses when
 * it is excluded from the project. Its context menu combines document-level items, editing entries
 * shown only when the owning module is editable, usage search and version control items. Dropping
 * onto it targets the document's container.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Packages;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Gui;
using Zenranix.Modeler.VersionControl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.Projects.ProjectExplorers {
	public class NamedDocumentNode : DocumentNode {
		protected readonly INamedDocument namedDocument;

		public NamedDocumentNode(INamedDocument namedDocument, ProjectExplorerTreeInfo info)
			: base(namedDocument, namedDocument.Excluded ? "(" + namedDocument.Name + ")" : namedDocument.Name, GetIsDraggable(namedDocument), info) {
			this.namedDocument = namedDocument;
		}

		public NamedDocumentNode(INamedDocument namedDocument, IList<ProjectExplorerNode> children, ProjectExplorerTreeInfo info)
			: base(namedDocument, namedDocument.Excluded ? "(" + namedDocument.Name + ")" : namedDocument.Name, GetIsDraggable(namedDocument), children, info) {
			this.namedDocument = namedDocument;
		}

		/// <summary>
		/// Documents in the project's own system module cannot be dragged.
		/// </summary>
		private static bool GetIsDraggable(INamedDocument document) {
			IModule systemModule = document.GetProject().MySystemModule;
			return document.GetModule() != systemModule;
		}

		/// <summary>
		/// Runs the base rename first. If the module is editable, it then shows the rename dialog,
		/// which renames the document through RenameTabbedDocument.
		/// </summary>
		public override void Rename() {
			base.Rename();
			if (namedDocument.GetModule().IsEditable) {
				ShowRenameDialog(namedDocument, new Func<string, bool>(namedDocument.RenameTabbedDocument));
			}
		}

		/// <summary>
		/// Only these two collectors fill the menu, with named-document entries placed before
		/// version control entries.
		/// </summary>
		public override void ContextMenuOpening(ProjectExplorerControl control, List<ToolStripItem> items) {
			CollectNamedDocumentContextMenu(items);
			CollectVersionControlContextMenu(items);
		}

		/// <summary>
		/// Items come in this order: document items; then, when editable, rename, duplicate,
		/// delete, include or exclude, and export in separated groups; then find usages last.
		/// Subclasses can override this method to change the set.
		/// </summary>
		protected virtual void CollectNamedDocumentContextMenu(IList<ToolStripItem> items) {
			CollectDocumentContextMenuItems(items);
			IModule module = namedDocument.GetModule();
			if (module.IsEditable) {
				items.Add(new ToolStripSeparator());
				AddRenameAndDuplicateMenuItems(items);
				AddDeleteItem(items);
				items.Add(new ToolStripSeparator());
				AddIncludeExcludeAndExportMenuItems(items);
			}
			items.Add(new ToolStripSeparator());
			AddFindUsagesMenuItem(items);
		}

		protected void AddFindUsagesMenuItem(IList<ToolStripItem> items) {
			items.Add(new ToolStripMenuItem("Find usages", findAllReferencesIcon, (s, e) => new UsageFinder().FindUsages(namedDocument)));
		}

		protected void AddIncludeExcludeAndExportMenuItems(IList<ToolStripItem> items) {
			string includeExcludeText = namedDocument.Excluded ? "Include in project" : "Exclude from project";
			items.Add(new ToolStripMenuItem(includeExcludeText, null, (s, e) => ExcludeIncludeDocument(namedDocument)));
			items.Add(new ToolStripSeparator());
			items.Add(new ToolStripMenuItem("Export document package...", exportIcon, (s, e) => PackageExporter.ExportDocument(namedDocument)));
		}

		private void AddRenameAndDuplicateMenuItems(IList<ToolStripItem> items) {
			items.Add(new ToolStripMenuItem("Rename...", renameIcon, (s, e) => Rename(), Keys.F2));
			items.Add(new ToolStripMenuItem("Duplicate", duplicateIcon, (s, e) => namedDocument.Container.DuplicateDocument(namedDocument)));
		}

		public override IFolder GetDropTarget() {
			return namedDocument.Container;
		}

		/// <summary>
		/// Flips the Excluded flag through an Updater on the document's project, then raises the
		/// project's structure-changed notification.
		/// </summary>
		private static void ExcludeIncludeDocument(INamedDocument document) {
			IProject project = document.GetProject();
			new Updater(project).UpdateDocument(document, "", () => document.Excluded = !document.Excluded, true);
			project.RaiseStructureChanged();
		}

		public override void Delete() {
			// Deletion removes the document from its own container, and happens only for a
			// non-null document in an editable module.
			if (namedDocument != null && namedDocument.GetModule().IsEditable) {
				namedDocument.Container.DeleteDocument(namedDocument);
			}
		}
	}
}
