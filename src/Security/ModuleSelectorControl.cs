/*
 * Checked list of modules with a select-all box whose three states mirror how many items are
 * checked. Init must run before use: it stores the modules and checks those whose identifier is in
 * the current selection. Selection then reads back the checked items as Module.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.Security
{
	public partial class ModuleSelectorControl : UserControl
	{
		private IEnumerable<IModule> modules;

		public ModuleSelectorControl()
		{
			InitializeComponent();
		}

		public void Init(IEnumerable<IModule> modules, IEnumerable<ModuleIdentifier> currentSelection)
		{
			this.modules = modules;
			FillList(currentSelection);
		}

		private void FillList(IEnumerable<ModuleIdentifier> currentSelection)
		{
			var previous = new List<ModuleIdentifier>(currentSelection);

			foreach (IModule module in modules)
				lstModules.Items.Add(module, previous.Contains(module.Identifier));

			if (lstModules.CheckedItems.Count == 0)
				chkSelectAll.CheckState = CheckState.Unchecked;
			else if (lstModules.CheckedItems.Count == lstModules.Items.Count)
				chkSelectAll.CheckState = CheckState.Checked;
			else
				chkSelectAll.CheckState = CheckState.Indeterminate;
		}

		public List<Module> Selection
		{
			get
			{
				var result = new List<Module>();
				foreach (Module module in lstModules.CheckedItems)
					result.Add(module);
				return result;
			}
		}

		private void lstUserRoles_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			int checkedItems = 0;
			for (int index = 0; index < lstModules.Items.Count; index++)
			{
				// ItemCheck fires before the item's state changes, so the changing item is counted
				// by its new value. For example, with 3 items of which 2 are checked, unchecking
				// one gives 1, so the box turns indeterminate.
				var isChecked = e.Index == index ? 
                    (e.NewValue == CheckState.Checked) : lstModules.GetItemChecked(index);
				if (isChecked)
				{
					checkedItems++;
				}
			}

			if (checkedItems == 0)
				chkSelectAll.CheckState = CheckState.Unchecked;
			else if (checkedItems == lstModules.Items.Count)
				chkSelectAll.CheckState = CheckState.Checked;
			else
				chkSelectAll.CheckState = CheckState.Indeterminate; 
		}

		private void chkSelectAll_Click(object sender, EventArgs e)
		{
			// Detached so that setting each item does not recompute the select-all box, whose
			// state already holds the user's choice.
			lstModules.ItemCheck -= lstUserRoles_ItemCheck;

			var shouldBeChecked = chkSelectAll.Checked;
			for (int i = 0; i < lstModules.Items.Count; i++)
				lstModules.SetItemChecked(i, shouldBeChecked);

			lstModules.ItemCheck += lstUserRoles_ItemCheck;
		}

	}

}
