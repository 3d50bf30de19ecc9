/*
 * Represents a module as the top folder-like node of its branch in the project explorer. New puts
 * the domain model and, when security is checked, the module security document ahead of the
 * module's folders and documents. The icon depends on the module's kind and its children's
 * inherited status.
 */
using System.Collections.Generic;
using System.Drawing;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Projects.ProjectExplorers
{
	internal class ModuleNode : FolderBaseNode {
		private static readonly Image systemmoduleIcon = Resources.modulesystem;
		/// <summary>
		/// Public so the folder context menu can show it on the entry that turns a generated module
		/// into a normal one.
		/// </summary>
		public static readonly Image moduleIcon = Resources.module.Grayscale();
		private static readonly Image moduleChangeIcon = Resources.module.Grayscale().Overlay(Resources.RevInheritedChange_Overlay);
		private static readonly Image moduleConflictIcon = Resources.module.Grayscale().Overlay(Resources.RevInheritedConflict_Overlay);
		private static readonly Image moduleImportedIcon = Resources.module_imported;
		private static readonly Image moduleImportedChangeIcon = Resources.module_imported.Overlay(Resources.RevInheritedChange_Overlay);
		private static readonly Image moduleImportedConflictIcon = Resources.module_imported.Overlay(Resources.RevInheritedConflict_Overlay);

		private readonly IModule module;

		private ModuleNode(IModule module, string label, bool isDraggable, IList<ProjectExplorerNode> children, ProjectExplorerTreeInfo info)
			: base(module, label, GetIcon(module, children), isDraggable, children, info) {
			this.module = module;
		}

		/// <summary>
		/// Checks run in order. A generated module uses its own image, and the project's system
		/// module gets the system icon. Otherwise Change or Conflict picks an overlaid icon, in the
		/// imported variant when the module came from the app store. Example: an app store module
		/// whose children report Conflict gets the imported conflict icon.
		/// </summary>
		private static Image GetIcon(IModule module, IList<ProjectExplorerNode> children) {
			InheritedStatus inheritedStatus = GetInheritedStatus(children);
			if (module.IsGenerated)
				return ((IProjectLevelTextContainer)module).Image;
			if (module == module.Container.MySystemModule)
				return systemmoduleIcon;
			if (inheritedStatus == InheritedStatus.Change)
				return module.FromAppStore ? moduleImportedChangeIcon : moduleChangeIcon;
			if (inheritedStatus == InheritedStatus.Conflict)
				return module.FromAppStore ? moduleImportedConflictIcon : moduleConflictIcon;
			return module.FromAppStore ? moduleImportedIcon : moduleIcon;
		}

		public static ProjectExplorerNode New(bool forNewDocumentForm, IModule module, ProjectExplorerTreeInfo info) {
			List<ProjectExplorerNode> children = new List<ProjectExplorerNode>();
			if (!forNewDocumentForm) {
				children.Add(DocumentNode.NewNonNamed(module.DomainModel, info, null));
				// The security document is left out when the project's security level is
				// CheckNothing.
				if (module.GetProject().Security.SecurityLevel != SecurityLevel.CheckNothing) {
					children.Add(DocumentNode.NewNonNamed(module.ModuleSecurity, info, null));
				}
			}
			AddFolderBaseChildren(forNewDocumentForm, module, children, info);
			// Draggability depends only on whether the tree is built for the new-document form.
			return new ModuleNode(module, module.Name, !forNewDocumentForm, children, info);
		}

		public override void Rename() {
			if (module.GetModule().IsEditable) {
				ShowRenameDialog(module, newName => module.Rename(ActionMode.CheckAndDo, newName));
			}
		}

		public override void Delete() {
			if (module.IsEditable) {
				module.Container.DeleteModule(module);
			}
		}
	}
}
