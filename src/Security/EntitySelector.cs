/*
 * Dialog in which the user ticks entities of one module's domain model, listed by name in sorted
 * order. The tri-state select-all box follows the number of ticked items, and clicking it ticks or
 * clears every item. Selection maps the ticked names back to entities, and OK requires at least
 * one tick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Security
{
    public partial class EntitySelector : ModelerForm
    {
        private readonly Module module;

        public EntitySelector(Module module)
        {
            this.module = module;
            InitializeComponent();
            FillList();
        }

        private void FillList()
        {
            // Sorting is switched on before the items are added, so they are inserted in
            // alphabetical order.
            lstEntities.Sorted = true;
            foreach (IEntity entity in module.DomainModel.Entities)
            {
                lstEntities.Items.Add(entity.Name);
            }
            // With nothing ticked this sets the box to unchecked, also when the module has no
            // entities, since a zero count hits the first branch.
            UpdateSelectAll(lstEntities.CheckedItems.Count);
        }

        private void UpdateSelectAll(int checkedCount)
        {
            if (checkedCount == 0)
            {
                chkSelectAll.CheckState = CheckState.Unchecked;
            }
            else if (checkedCount == lstEntities.Items.Count)
            {
                chkSelectAll.CheckState = CheckState.Checked;
            }
            else
            {
                chkSelectAll.CheckState = CheckState.Indeterminate;
            }
        }

        public List<IEntity> Selection
        {
            get
            {
                var selection = new List<IEntity>();
                foreach (string entityName in lstEntities.CheckedItems)
                {
                    // Each name maps to the first entity with that name, or to null if none
                    // matches.
                    selection.Add(module.DomainModel.Entities.FirstOrDefault(e => e.Name == entityName));
                }
                return selection;
            }
        }

        /// <summary>
        /// ItemCheck fires before the item's state changes, so the changing item is counted from
        /// e.NewValue and the others from their current state. Example: with three items and one
        /// ticked, ticking a second gives a count of 2, so the box becomes indeterminate.
        /// </summary>
        private void lstEntities_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            int checkedCount = 0;
            for (int i = 0; i < lstEntities.Items.Count; i++)
            {
                bool isChecked = e.Index == i ? e.NewValue == CheckState.Checked : lstEntities.GetItemChecked(i);
                if (isChecked)
                {
                    checkedCount++;
                }
            }
            UpdateSelectAll(checkedCount);
        }

        private void chkSelectAll_Click(object sender, EventArgs e)
        {
            // Unhooked so that ticking each item does not recount and reset the box during the
            // loop.
            lstEntities.ItemCheck -= lstEntities_ItemCheck;
            bool selectAll = chkSelectAll.Checked;
            for (int i = 0; i < lstEntities.Items.Count; i++)
            {
                lstEntities.SetItemChecked(i, selectAll);
            }
            lstEntities.ItemCheck += lstEntities_ItemCheck;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (lstEntities.CheckedItems.Count == 0)
            {
                Dialogs.Error("Please select one or more entities.");
                return;
            }
            // Only OK sets DialogResult here; Cancel relies on the result assigned to its button.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
