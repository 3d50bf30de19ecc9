/*
 * Builds the project explorer's top-level nodes for a project and supplies the project node's
 * context menu. GetProjectTree returns a project node followed by one node per module, and it
 * leaves the project node out for the new-document form. The project node's children are the
 * project documents ordered by type weight, and its icon reflects the inherited status of those
 * children. StaticContextMenuOpening builds a temporary node just to fill a menu. Rename and
 * Delete do nothing on this node.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Documentation;
using Zenranix.Modeler.Packages;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Trees;

namespace Zenranix.Modeler.Projects.ProjectExplorers
{
	class ProjectNode : DefaultProjectExplorerNode
	{
		readonly IProject project;
		/// <summary>
		/// The three icons are built once for the type from the grayscale project image, two of
		/// them with a change or conflict overlay, and GetIcon picks among them.
		/// </summary>
		static readonly System.Drawing.Image projectIcon = Resources.Project.Grayscale();
		static readonly System.Drawing.Image projectChangeIcon = Resources.Project.Grayscale().Overlay(Resources.RevInheritedChange_Overlay);
		static readonly System.Drawing.Image projectConflictIcon = Resources.Project.Grayscale().Overlay(Resources.RevInheritedConflict_Overlay);

		internal static IList<Node> GetProjectTree(bool forNewDocumentForm, IProject project)
		{
			ProjectExplorerTreeInfo info = new ProjectExplorerTreeInfo(project);

			var nodes = new List<Node>();
			if (!forNewDocumentForm)
				nodes.Add(CreateProjectNode(project, info));

			// The new-document form lists only user modules; the explorer lists system modules
			// too.
			var projectModuleCategory = forNewDocumentForm ? ModuleCategory.User : ModuleCategory.SystemAndUser;
			var projectModules = project.GetModules(projectModuleCategory);

			var modeler = ModelerGui.Instance;
			// Hidden external modules are appended only when experimental features and the
			// show-hidden setting are both on.
			if (modeler.IncludeExperimentalFeatures && modeler.Settings.ShowHiddenModules)
			{
				var allModules = project.ExternalModules;
				projectModules = projectModules.Concat(allModules).ToList();
			}

			nodes.AddRange(projectModules.Select(module => ModuleNode.New(forNewDocumentForm, module, info)));

			return nodes;
		}

		private static ProjectExplorerNode CreateProjectNode(IProject project, ProjectExplorerTreeInfo info)
		{
			var childNodes = new List<ProjectExplorerNode>();

			// OrderBy is stable, so documents of equal weight keep their project order.
			childNodes.AddRange(project.ProjectDocuments.OrderBy(m => m.Type.Weight).Select(
				document => document.Type.CreateProjectExplorerNode(document, info)
			));

			// The project node is created as not draggable.
			return new ProjectNode(project, GetLabel(project), GetIcon(GetInheritedStatus(childNodes)), false, childNodes, info);
		}

		private ProjectNode(IProject project, string label, System.Drawing.Image icon, bool isDraggable, IList<ProjectExplorerNode> children, ProjectExplorerTreeInfo info)
			: base(project, label, icon, isDraggable, children, info)
		{
			this.project = project;
		}

		private static string GetLabel(IProject project)
		{
			return string.Format("Project '{0}'", project.Name);
		}

		/// <summary>
		/// Any status other than Change or Conflict gets the plain icon.
		/// </summary>
		static System.Drawing.Image GetIcon(InheritedStatus inheritedStatus)
		{
			if (inheritedStatus == InheritedStatus.Change)
				return projectChangeIcon;

			if (inheritedStatus == InheritedStatus.Conflict)
				return projectConflictIcon;

			return projectIcon;
		}

		public static void StaticContextMenuOpening(ProjectExplorerControl control, IProject project, List<System.Windows.Forms.ToolStripItem> items)
		{
			// A fresh node and tree info are built so the menu can be offered without an existing
			// tree node.
			var info = new ProjectExplorerTreeInfo(project);
			var node = CreateProjectNode(project, info);
			node.ContextMenuOpening(control, items);
		}

		public override void Rename()
		{
			// No rename on this node
		}

		public override void ContextMenuOpening(ProjectExplorerControl control, List<System.Windows.Forms.ToolStripItem> items)
		{
			items.Add(new System.Windows.Forms.ToolStripMenuItem("Add module...", ImageRegistry.Get(typeof (Module)), (s, e) => {
				// The dialog proposes a name from GetUniqueModuleName and checks input with
				// ValidateModuleName.
				using (var form = new NameEditorForm("Add module", project.GetUniqueModuleName("Module")).ValidateName(project.ValidateModuleName))
				{
					// Closing the dialog without OK leaves the project unchanged.
					if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
						return;

					var module = new Module(project, form.SelectedName);
					project.AddModule(module, true, true);
					// After being added, the new module's domain model is opened for editing.
					module.DomainModel.Edit();
				}
			}));

			items.Add(new System.Windows.Forms.ToolStripMenuItem("Import module package...", importIcon, (s, e) => {
				ModulePackageImporter.SelectAndImportModule(project);
			}));

			items.Add(new System.Windows.Forms.ToolStripSeparator());

			items.Add(new System.Windows.Forms.ToolStripMenuItem("Export project package...", exportIcon, (s, e) => {
				PackageExporter.ExportProject(project);
			}));

			items.Add(new System.Windows.Forms.ToolStripSeparator());

			items.Add(new System.Windows.Forms.ToolStripMenuItem("Export documentation...", null, (s, e) => {
				var path = Dialogs.SaveFile("Export Documentation", "HTML files (*.html)|*.html", project.Name + ".html");
				// The export runs only when SaveFile returns a path.
				if (path != null)
					new DocumentationExporter(project, path).Run();
			}));

			// Project-specific items come before the items added by the base class.
			base.ContextMenuOpening(control, items);
		}

		public override void Delete()
		{
			// No delete on this node
		}
	}
}
