/*
 * Dialog that renames a variable through an OutputVariableFormPart bound to the name pointer. On
 * OK it validates the part first and keeps the dialog open if that fails.
 */
using Zenranix.Modeler.MicroFlows.Actions;
using Zenranix.Modeler.MicroFlows.Actions.Object.Change;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.MicroFlows
{
	class RenameVariableForm : DefaultFormSpec
	{
		private readonly OutputVariableFormPart outputVariableFormPart;

		public RenameVariableForm(MicroflowBase microflow, Pointer<string> namePointer)
		{
			this.outputVariableFormPart = new OutputVariableFormPart(microflow, namePointer);
		}

		public override string Title { get { return "Rename Variable"; } }

		public override void CollectControls(IGroup grp, IUIFrameworkForm uiForm)
		{
			this.outputVariableFormPart.CollectControls(grp);
		}

		public override bool OnOKPressed()
		{
			var result = this.outputVariableFormPart.OnOKPressed();
			// If ShowErrorDialog returns true, OK is rejected and the base handler is never
			// reached.
			if (result.ShowErrorDialog()) return false;
			return base.OnOKPressed();
		}
	}
}
