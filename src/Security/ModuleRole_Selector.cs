/*
 * Dialog that lets the user tick module roles for a user role in a tree grouped by module, editing
 * the caller's identifier list in place. The constructor builds the tree from the project's
 * modules. AfterCheck and FixModuleCheckmarks keep a module node checked exactly when all its role
 * nodes are. OK rewrites the list from the checked role nodes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using System.Linq;

namespace Zenranix.Modeler.Security
{
	public partial class ModuleRole_Selector : ModelerForm
	{
		private readonly UserRole userRole;
		/// <summary>
		/// Owned by the caller and changed only by OK; Cancel leaves it as it was passed in.
		/// </summary>
		private readonly List<ModuleRoleIdentifier> moduleRoleIds;

		public ModuleRole_Selector(UserRole userRole, List<ModuleRoleIdentifier> moduleRoleIds)
		{
			this.userRole = userRole;
			this.moduleRoleIds = moduleRoleIds;
			InitializeComponent();
			InitTree();
		}

		private void InitTree()
		{
			IProject project = userRole.GetProject();
			
			ImageList imageList = new ImageList();
			imageList.Images.Add(ImageRegistry.Get(typeof(Module)));
			imageList.Images.Add(ImageRegistry.Get(typeof(ModuleRole)));
			trvModuleRoles.ImageList = imageList;
			trvModuleRoles.CheckBoxes = true;
			foreach (IModule module in project.GetModules(ModuleCategory.SystemAndUser))
			{
				var moduleRoleNodes = new List<TreeNode>();
				foreach (ModuleRole moduleRole in module.ModuleSecurity.ModuleRolesSorted)
				{
					TreeNode roleNode = new TreeNode(moduleRole.Name, 1, 1);
					roleNode.Tag = moduleRole;
					moduleRoleNodes.Add(roleNode);
					// A role node starts checked when any identifier in the list resolves to this
					// role.
					if (moduleRoleIds.Any(id => Equals(id.Resolve(userRole), moduleRole)))
						roleNode.Checked = true;
				}
				TreeNode moduleNode = new TreeNode(module.Name, 0, 0, moduleRoleNodes.ToArray());
				moduleNode.Tag = module;
				trvModuleRoles.Nodes.Add(moduleNode);
			}
			FixModuleCheckmarks();
			
			trvModuleRoles.ExpandAll();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			moduleRoleIds.Clear();
			foreach (TreeNode moduleNode in trvModuleRoles.Nodes)
				foreach (TreeNode roleNode in moduleNode.Nodes)
					if (roleNode.Checked)
						moduleRoleIds.Add(((ModuleRole) roleNode.Tag).Identifier);

			DialogResult = DialogResult.OK;
			Close();
		}

		private void trvModuleRoles_AfterCheck(object sender, TreeViewEventArgs e)
		{
			trvModuleRoles.BeginUpdate();
			// Detached while the child nodes are set so that their Checked changes do not re-enter
			// this handler.
			trvModuleRoles.AfterCheck -= trvModuleRoles_AfterCheck;
			TreeNode node = e.Node;
			if (node.Tag is Module)
			{
				foreach (TreeNode moduleRoleNode in node.Nodes)
				{
					moduleRoleNode.Checked = node.Checked;
				}
			}
			trvModuleRoles.AfterCheck += trvModuleRoles_AfterCheck;
			FixModuleCheckmarks();
			trvModuleRoles.EndUpdate();
		}

		private void FixModuleCheckmarks()
		{
			// Detached so that setting a module node's check does not run the handler and push
			// that state down to every role node.
			trvModuleRoles.AfterCheck -= trvModuleRoles_AfterCheck;
			foreach (TreeNode moduleNode in trvModuleRoles.Nodes)
			{
				// A module with no role nodes keeps true and so shows as checked.
				var allChecked = true;
				foreach (TreeNode roleNode in moduleNode.Nodes)
				{
					if (!roleNode.Checked)
						allChecked = false;
				}
				moduleNode.Checked = allChecked;
			}
			trvModuleRoles.AfterCheck += trvModuleRoles_AfterCheck;
		}

		private void ModuleRole_Selector_Shown(object sender, EventArgs e)
		{
			var removedModuleRoles = new List<ModuleRoleIdentifier>();
			// Identifiers that no longer resolve get no checked node, so pressing OK drops them
			// from the list when it is rebuilt.
			foreach (ModuleRoleIdentifier id in moduleRoleIds)
				if (id.Resolve(userRole) == null)
					removedModuleRoles.Add(id);

			if (removedModuleRoles.Count > 0)
			{
				string message = "The following module roles no longer exist and have been automatically removed from this user role:";
				message += Environment.NewLine;
				foreach (ModuleRoleIdentifier id in removedModuleRoles)
					message += Environment.NewLine + id;
				Dialogs.Info(message);
			}
		}
	}
}
