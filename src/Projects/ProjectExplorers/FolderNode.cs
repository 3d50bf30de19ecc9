/*
 * Represents one concrete folder in the project explorer. New builds the child nodes first so the
 * folder icon can reflect their inherited status, and rename and delete act only when the owning
 * module is editable.
 */
using System.Collections.Generic;
using System.Drawing;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Projects.ProjectExplorers
{
	internal class FolderNode : FolderBaseNode {
		/// <summary>
		/// Grayscale folder icons; the two overlay variants mark an inherited change or conflict
		/// reported by the children.
		/// </summary>
		private static readonly Image folderIcon = Resources.folder.Grayscale();
		private static readonly Image folderChangeIcon = Resources.folder.Grayscale().Overlay(Resources.RevInheritedChange_Overlay);
		private static readonly Image folderConflictIcon = Resources.folder.Grayscale().Overlay(Resources.RevInheritedConflict_Overlay);

		private readonly IConcreteFolder folder;

		public static FolderNode New(bool forNewDocumentForm, IConcreteFolder folder, ProjectExplorerTreeInfo info) {
			List<ProjectExplorerNode> children = new List<ProjectExplorerNode>();
			AddFolderBaseChildren(forNewDocumentForm, folder, children, info);
			return new FolderNode(folder, folder.Name, GetIsDraggable(forNewDocumentForm, folder), children, info);
		}

		/// <summary>
		/// Folders cannot be dragged in the new-document form, or when they belong to the project's
		/// own system module.
		/// </summary>
		private static bool GetIsDraggable(bool forNewDocument, IConcreteFolder folder) {
			if (forNewDocument)
				return false;

			IModule systemModule = ModelerGui.Instance.Project.MySystemModule;
			return folder.GetModule() != systemModule;
		}

		private FolderNode(IConcreteFolder folder, string label, bool isDraggable, IList<ProjectExplorerNode> children, ProjectExplorerTreeInfo info)
			: base(folder, label, GetIcon(GetInheritedStatus(children)), isDraggable, children, info) {
			this.folder = folder;
		}

		/// <summary>
		/// Change and Conflict pick the overlaid icons; any other status gives the plain folder
		/// icon.
		/// </summary>
		private static Image GetIcon(InheritedStatus inheritedStatus) {
			if (inheritedStatus == InheritedStatus.Change)
				return folderChangeIcon;
			if (inheritedStatus == InheritedStatus.Conflict)
				return folderConflictIcon;
			return folderIcon;
		}

		public override void Rename() {
			if (folder.GetModule().IsEditable) {
				// The rename runs with ActionMode.CheckAndDo on the folder.
				ShowRenameDialog(folder, newName => folder.Rename(ActionMode.CheckAndDo, newName));
			}
		}

		public override void Delete() {
			if (folder.GetModule().IsEditable) {
				folder.Container.DeleteFolder(folder);
			}
		}
	}
}
