/*
 * Dialog for the create-object action. It puts an entity selector ahead of the shared commit,
 * refresh and items controls. It adds the variable-name part to the output group, and that part's
 * BeforeCommit runs before the base OK handling.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows.Actions.Object.ChangeItemsActions;
using Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.CreateChange {
	class CreateChangeActionForm : ChangeItemsActionForm<CreateChangeAction> {
		private readonly VariableSourceFormPart variableSourceFormPart;

		public CreateChangeActionForm(CreateChangeAction action) : base(action) {
			// The type is read through a lambda, so the part sees the entity chosen later in the
			// same dialog.
			variableSourceFormPart = VariableSourceFormPart.New(
				action, 
				() => true, 
				() => Element.VariableDataType, 
				"New",
				false);
		}

		protected override void CollectActionContentControls(IGroup actionGroup) {
			// Added before the base call so the entity selector comes first in the group.
			actionGroup.AddIdentifierSelector<EntityIdentifier, IEntity>(Element, "Entity", e => CommonSelectors.SelectEntity(Element, e, false))
				.Get(() => Element.EntityId)
				.Set(v => Element.EntityId = v);
			base.CollectActionContentControls(actionGroup);
		}

		protected override void CollectOutputControls(IGroup outputGroup) {
			variableSourceFormPart.CollectControls(outputGroup);
			base.CollectOutputControls(outputGroup);
		}

		public override bool OnOKPressed() {
			// Must run before base.OnOKPressed, whose result is returned unchanged.
			variableSourceFormPart.BeforeCommit();
			return base.OnOKPressed();
		}
	}
}
