using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Common;
using System.Collections.Generic;
using System.Linq;

namespace Zenranix.Modeler.Security
{
	/// <summary>
	/// User control to select a list of module roles in an easy control.
	/// </summary>
	public class ModuleRoleSelectorControl : UserControl
	{
		public event Action SelectionChanged;

		private IModule module;


		private List<ModuleRoleIdentifier> _selection;

		private IContainer components;
		private CheckBox chkSelectAll;
		private CheckedListBox lstUserRoles;

		public ModuleRoleSelectorControl()
		{
			InitializeComponent();
			_selection = new List<ModuleRoleIdentifier>();
		}

		/// <summary>
		/// Initializes this user control for the specified module.
		/// </summary>
		public void Init(IModule _module, IEnumerable<ModuleRoleIdentifier> initialSelection, bool editable)
		{
			module = _module;
			// Items are role names in sorted order. Selection is matched and rebuilt by name only.
			FillList();
			// With a null selection, every item stays unchecked and SelectionChanged is not
			// raised.
			if (initialSelection != null)
			{
				SetSelection(initialSelection);
			}

			lstUserRoles.Enabled = editable;
			chkSelectAll.Enabled = editable;
		}

		/// <summary>
		/// Fills the list with all module roles for the configured module
		/// </summary>
		private void FillList()
		{
			foreach (var moduleRole in module.ModuleSecurity.ModuleRolesSorted)
			{
				lstUserRoles.Items.Add(moduleRole.Name);
			}
		}

		/// <summary>
		/// Sets the selection for this control. 
		/// </summary>
		public void SetSelection(IEnumerable<ModuleRoleIdentifier> selection)
		{
			// The handler is detached so that SetItemChecked does not fire it once per item. The
			// selection is rebuilt once and the event is raised once.
			lstUserRoles.ItemCheck -= lstUserRoles_ItemCheck;

			// Only the name part is compared, so an id from another module with the same name
			// checks the item.
			var selectedNames = selection.Select(id => id.Name).ToSet();
			
			for (int i = 0; i < lstUserRoles.Items.Count; i++)
			{
				lstUserRoles.SetItemChecked(i, selectedNames.Contains((string) lstUserRoles.Items[i]));
			}

			lstUserRoles.ItemCheck += lstUserRoles_ItemCheck;

			UpdateSelectAllCheckBox(lstUserRoles.CheckedItems.Count);
			UpdateSelection();
			RaiseSelectionChanged(); 
		}

		/// <summary>
		/// Gets the current user role selection. 
		/// </summary>
		public ReadOnlyList<ModuleRoleIdentifier> Selection
		{
			get { return _selection.ReadOnly(); }
		}

		/// <summary>
		/// Updates the internal collection holding the user role selection.
		/// </summary>
		private void UpdateSelection()
		{
			var newSelection = new List<ModuleRoleIdentifier>();

			foreach (string userRoleName in lstUserRoles.CheckedItems)
			{
				// The rebuilt ids always use this control's module, whatever module the incoming
				// ids had.
				newSelection.Add(new ModuleRoleIdentifier(module.Identifier, userRoleName));
			}

			_selection = newSelection;
		}

		/// <summary>
		/// Raises the selection changed event.
		/// </summary>
		private void RaiseSelectionChanged()
		{
			if (SelectionChanged != null)
			{
				SelectionChanged();
			}
		}

		/// <summary>
		/// Handle an item check
		/// </summary>
		private void lstUserRoles_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			int numChecked = 0;
			var newSelection = new List<ModuleRoleIdentifier>();

			// Count the number of items to be checked after this operation
			for (int i = 0; i < lstUserRoles.Items.Count; i++)
			{
				// ItemCheck fires before the state changes, so the item being changed takes
				// e.NewValue instead of GetItemChecked.
				bool ischecked = e.Index == i ? e.NewValue == CheckState.Checked : lstUserRoles.GetItemChecked(i);
				if (ischecked)
				{
					numChecked++;
					newSelection.Add(new ModuleRoleIdentifier(module.Identifier, (string) lstUserRoles.Items[i]));
				}
			}

			// Update the checkbox
			UpdateSelectAllCheckBox(numChecked);

			_selection = newSelection;

			RaiseSelectionChanged();
		}

		/// <summary>
		/// Updates the value of the select all checkbox given the number of checked items
		/// </summary>
		private void UpdateSelectAllCheckBox(int numChecked)
		{
			// An empty list counts as none checked and gives Unchecked. A partial selection gives
			// Indeterminate.
			if (numChecked == 0)
			{
				chkSelectAll.CheckState = CheckState.Unchecked;
			}
			else if (numChecked == lstUserRoles.Items.Count)
			{
				chkSelectAll.CheckState = CheckState.Checked;
			}
			else
			{
				chkSelectAll.CheckState = CheckState.Indeterminate;
			}
		}

		/// <summary>
		/// Select / deselects all items
		/// </summary>
		private void chkSelectAll_Click(object sender, EventArgs e)
		{
			lstUserRoles.ItemCheck -= lstUserRoles_ItemCheck;

			// Read after the click has already toggled the box.
			bool newvalue = chkSelectAll.Checked;
			for (int i = 0; i < lstUserRoles.Items.Count; i++)
			{
				lstUserRoles.SetItemChecked(i, newvalue);
			}

			lstUserRoles.ItemCheck += lstUserRoles_ItemCheck;
			
			UpdateSelection();
			RaiseSelectionChanged();						
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			chkSelectAll = new CheckBox();
			lstUserRoles = new CheckedListBox();
			SuspendLayout();
			// 
			// chkSelectAll
			// 
			chkSelectAll.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			chkSelectAll.AutoSize = true;
			chkSelectAll.Location = new Point(0, 310);
			chkSelectAll.Name = "chkSelectAll";
			chkSelectAll.Size = new Size(120, 17);
			chkSelectAll.TabIndex = 3;
			chkSelectAll.Text = "Select / deselect all";
			chkSelectAll.UseVisualStyleBackColor = true;
			chkSelectAll.Click += chkSelectAll_Click;
			// 
			// lstUserRoles
			// 
			lstUserRoles.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			lstUserRoles.CheckOnClick = true;
			lstUserRoles.Location = new Point(0, 0);
			lstUserRoles.Name = "lstUserRoles";
			lstUserRoles.Size = new Size(300, 304);
			lstUserRoles.TabIndex = 2;
			lstUserRoles.ItemCheck += lstUserRoles_ItemCheck;
			// 
			// ModuleRoleSelectorControl
			// 
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(chkSelectAll);
			Controls.Add(lstUserRoles);
			Name = "SelectUserRolesControl";
			Size = new Size(300, 327);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
