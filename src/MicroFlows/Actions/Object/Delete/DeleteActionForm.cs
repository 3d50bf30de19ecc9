/*
 * Shows a dialog for a delete action in which the user picks the variable whose object or list is
 * deleted and sets whether the client is refreshed. The constructor builds the list of candidate
 * variables and preselects the current one. The combo box edits only a local field, and that
 * choice is written back to the action only when OK passes its check.
 */
using System.Linq;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Delete
{
	using System.Collections.Generic;
	using Zenranix.Modeler.Utility;
	using Zenranix.Modeler.Utility.Forms;

	internal class DeleteActionForm : MicroflowActionForm<DeleteAction>
	{
		public override int Width
		{
			get
			{
				return 363;
			}
		}

		private Variable selectedVariable;

		readonly IList<Variable> inputItems;

		public DeleteActionForm( DeleteAction element ) : base( element )
		{
			// Stays null if no candidate variable's name matches the stored delete variable name,
			// for example when that name is empty or the variable is out of scope, so OK then
			// refuses until the user picks one.
			selectedVariable = null;
			inputItems = new List<Variable>();
			// Candidates are the variables in scope at this action, minus the microflow's
			// predefined variables, filtered to data types that a delete action accepts.
			foreach ( var var in Element.Container.ScopeVariables.Except( Element.GetMicroflow().PredefinedVariables ).Where( @var => DeleteAction.IsDataTypeValid( @var.DataType ) ) ) {
				inputItems.Add( var );
				if ( var.Name == Element.DeleteVariableName ) {
					selectedVariable = var;
				}
			}
		}
		public void ShowDialog()
		{
			this.ShowDialogInTransaction(Element, "edit delete action");
		}

		protected override void CollectActionControls( IGroup form )
		{
			form.AddComboBox( "Variable", inputItems, v => v.Name )
				.Get( () => selectedVariable )
				.Set( v => selectedVariable = v );

			form.AddLabel( "Selecting a list variable here means that all objects in the list will be deleted." );

			// Unlike the variable choice, this binding writes straight to the action as soon as
			// the value is set.
			form.AddRadioButtonsBool( "Refresh in client", "Yes", "No", false ).Get( () => Element.RefreshInClient ).Set( v => Element.RefreshInClient = v);
		}

		public override bool OnOKPressed()
		{
			if ( selectedVariable == null ) {
				Dialogs.Error( "Please select a variable first." );
				return false;
			}

			// The variable is stored by name, not by reference, so renames elsewhere rely on name
			// matching.
			Element.DeleteVariableName = selectedVariable.Name;

			return base.OnOKPressed();
		}
	}
}
