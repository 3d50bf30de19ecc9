/*
 * Builds the dialog for editing a looped activity. One part binds the list variable the loop
 * iterates over, chosen from the activity's scope variables whose type is a list. A second part
 * binds the iterator variable's name. The iterator's type is handed over as a callback, so it
 * follows whichever list variable is set when that part asks for it. OK is accepted only when both
 * the base form and the iterator part agree.
 */
using System.Linq;
using Zenranix.Modeler.MicroFlows.Actions;
using Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.MicroFlows
{
	class LoopedActivityForm : DefaultFormSpec
	{
		private readonly LoopedActivity activity;
		private readonly InputVariableFormPart inputVariableFormPart;
		private readonly VariableSourceFormPart variableSourceFormPart;

		public LoopedActivityForm(LoopedActivity activity)
		{
			this.activity = activity;
			var microflow = activity.GetMicroflow();
			// Only list-typed variables are offered as loop inputs, while the full scope is still
			// passed along with them.
			var listVariables = activity.ScopeVariables.Where(v => v.DataType.IsList);
			this.inputVariableFormPart = new InputVariableFormPart(activity.ScopeVariables, listVariables, PointerUtil.New(() => activity.ListVariableName, v => activity.ListVariableName = v));
			this.variableSourceFormPart = new VariableSourceFormPart(PointerUtil.New(() => activity.VariableName, v => activity.VariableName = v), () => true, () => GetIteratorType(activity, microflow), microflow, "Iterator", false);
		}

		/// <summary>
		/// Finds the chosen list variable by name in the microflow and wraps its element entity
		/// (EntityId) as an object data type owned by the activity.
		/// </summary>
		static Common.DataType GetIteratorType(LoopedActivity activity, MicroflowBase microflow)
		{
			var variable = microflow.FindVariable(activity.ListVariableName);
			return ObjectUtil.Apply(variable, v =>
			{
				var type = v.DataType;
				return ObjectUtil.Apply(
					type.EntityId,
					entityId => Common.DataType.Object(entityId, activity));
			});
		}

		public override string Title { get { return "Edit Loop"; } }

		public override void CollectControls(Utility.Forms.IGroup grp, IUIFrameworkForm uiForm)
		{
			inputVariableFormPart.CollectControls(grp.AddGroupBox("Input"), "Iterate over");
			variableSourceFormPart.CollectControls(grp.AddGroupBox("Action"));
		}

		public override bool OnOKPressed()
		{
			// The && short-circuits, so BeforeCommit runs only after the base form has accepted.
			return base.OnOKPressed() && this.variableSourceFormPart.BeforeCommit();
		}

		public override string HelpPageName
		{
			get { return this.activity.GetHelpPageName(); }
		}
	}
}
