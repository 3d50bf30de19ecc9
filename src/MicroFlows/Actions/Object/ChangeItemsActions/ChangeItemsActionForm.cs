/*
 * Generic dialog base for change-item actions. It builds an "Action" group with the Commit choice,
 * the refresh-in-client choice and a grid over Element.Items. The grid's toolbar adds, edits,
 * deletes and reorders items through the same Items list. Adding and editing open a
 * ChangeActionItemForm inside UndoManager.Do, so each dialog is one undo step. Subclasses override
 * CollectActionContentControls to put their own controls ahead of these, then call base.
 */
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows.Actions.Object.Change;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Grids;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.ChangeItemsActions {
	public abstract class ChangeItemsActionForm<TAction> : MicroflowActionForm<TAction> where TAction : ChangeItemsAction {
		protected ChangeItemsActionForm(TAction action) : base(action) {
		}

		public override int Width {
			get { return 750; }
		}

		protected override void CollectActionControls(Utility.Forms.IGroup form) {
			CollectActionContentControls(form.AddGroupBox("Action"));
		}

		protected virtual void CollectActionContentControls(Utility.Forms.IGroup actionGroup) {
			actionGroup.AddRadioButtonsEnum<CommitEnum>("Commit").Get(() => Element.Commit).Set(v => Element.Commit = v);
			actionGroup.AddRadioButtonsBool("Refresh in client", "Yes", "No").Get(() => Element.RefreshInClient).Set(v => Element.RefreshInClient = v).DefaultValue(ChangeItemsAction.DEFAULT_REFRESH_IN_CLIENT);
			actionGroup.AddGrid("Items", () => Element.Items, InitGrid, 250).Resizable(true);
		}

		private void InitGrid(GridConfig<ChangeActionItem> config) {
			// Sorting is off so the rows keep list order, which the move up and down buttons
			// change.
			config.EnableSort = false;
			// Multi-select lets the delete button remove several selected items in one RemoveMany
			// call.
			config.MultiSelect = true;
			config.AddImageColumn("", 4, item => item.MemberTypeImage);
			config.AddTextColumn("Member", 20, item => item.MemberAsString);
			config.AddTextColumn("Member type", 20, item => item.MemberType);
			config.AddTextColumn("Type", 8, item => item.Operator);
			// A null value shows as empty text, and any other value is trimmed and allowed to
			// wrap.
			config.AddTextColumn("Value", 40, item => item.Value == null ? "" : item.Value.ToString().Trim()).WrapContents(true);
			config.AddToolNewButton(AddChangeActionItem);
			config.AddToolEditButton(EditChangeActionItem);
			config.AddToolDeleteManyButton(items => Element.Items.RemoveMany(items));
			config.AddToolSeparator();
			config.AddToolMoveUpButton(item => Element.Items.MoveUp(item));
			config.AddToolMoveDownButton(item => Element.Items.MoveDown(item));
		}

		protected virtual ChangeActionItem AddChangeActionItem() {
			// The item is built before the dialog opens but is added only on OK; on cancel it is
			// dropped and null is returned.
			ChangeActionItem result = null;
			UndoManager.Do(Element, "add change member action", () => {
				var item = new ChangeActionItem(Element);
				using (var form = new ChangeActionItemForm(Element.Entity, item)) {
					if (form.ShowDialog() == DialogResult.OK) {
						Element.Items.Add(item);
						result = item;
					}
				}
			});
			return result;
		}

		private void EditChangeActionItem(ChangeActionItem item) {
			// The dialog result is not checked: the form edits the given item in place, inside one
			// undo step.
			UndoManager.Do(Element, "edit item", () => {
				using (var form = new ChangeActionItemForm(Element.Entity, item)) {
					form.ShowDialog();
				}
			});
		}
	}
}
