/*
 * Dialog for a commit action. It offers a combo box of in-scope Object and List variables and two
 * yes/no choices that write straight to the action. The selected variable is kept in a field and
 * mirrored into CommitVariableName by name.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Commit
{
	internal class CommitActionForm : MicroflowActionForm<CommitAction>
	{
		public override int Width { get { return 750; } }

		private readonly List<Variable> objectVars;
		private Variable variable;

		public CommitActionForm(CommitAction element)
				: base(element)
		{
			objectVars = Element.Container.ScopeVariables.FindAll(CommitAction.VariableIsValid);
			// If the stored name matches no valid variable, the combo box starts with no
			// selection.
			variable = objectVars.Find(v => v.Name == Element.CommitVariableName);
		}

		protected override void CollectInputControls(IGroup inputGroup)
		{
			base.CollectInputControls(inputGroup);

			inputGroup.AddComboBox("Variable", objectVars, v => v.DisplayMember)
					.Get(() => variable)
					.Set(v =>
					{
						variable = v;
						// Clearing the selection stores an empty name, which Check reports as a
						// missing variable.
						Element.CommitVariableName = v == null ? "" : v.Name;
					});

		}

		protected override void CollectActionControls(IGroup form)
		{
			var group = form.AddGroupBox("Action");

			group.AddRadioButtonsBool("With events", "Yes", "No")
				.Get(() => Element.WithEvents)
				.Set(v => Element.WithEvents = v)
				.DefaultValue(true);

			group.AddRadioButtonsBool("Refresh in client", "Yes", "No")
				.Get(() => Element.RefreshInClient)
				.Set(v => Element.RefreshInClient = v)
				.DefaultValue(false);
		}
	}
}
