/*
 * Last wizard page, tagged with the Finished state, showing a fixed congratulation label. As an
 * IFinalWizardForm its PressOk always answers true. Because selecting any form raises the wizard's
 * ProjectState to that form's state, reaching this page makes OnOKPressed save Finished, which
 * stops the conversion check from reporting the project.
 */
using System;
using System.Drawing;
using Zenranix.Modeler.WindowsShell;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Projects.ConversionWizard
{
	public class FinishedForm : ConversionWizardForm, IFinalWizardForm
	{
		public FinishedForm(ConversionWizard wizard)
			: base(wizard)
		{}
		
		public override string Title
		{ 
			get { return "Finished";} 
		}
		
		public override ConversionState ConversionState
		{
			get	{ return ConversionState.Finished; }
		}

		public override void CollectControls(IGroup grp, WizardFormSpec controller)
		{
			var message = "Congratulations! Your project has been converted to Zenranix 5." + Environment.NewLine + Environment.NewLine + 
				"We hope you enjoy Zenranix 5, please let us hear your feedback!" + Environment.NewLine + Environment.NewLine + 
				"Press 'Close' to exit.";
			grp.AddLabel(message, 0, FontStyle.Regular);
		}
		
		public bool PressOk()
		{
			return true;
		}
	}
}
