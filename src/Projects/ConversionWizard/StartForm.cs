/*
 * Opening wizard page, tagged with the Start state, that explains the conversion and shows the
 * wizard's steps grid. Sign-in is needed only when some listed step requires it; then a link runs
 * SignIn, which asks the connector to sign the user in and rebuilds the wizard contents so the
 * label and Next button reflect the new sign-in status.
 */
using System;
using System.Drawing;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.WindowsShell;

namespace Zenranix.Modeler.Projects.ConversionWizard
{
	public class StartForm : ConversionWizardNextForm
	{
		public StartForm(ConversionWizard wizard)
			: base(wizard)
		{
		}

		public override string Title
		{ 
			get { return "Welcome to Zenranix 5!";} 
		}
		
		public override ConversionState ConversionState
		{
			get { return ConversionState.Start; }
		}

		public override void CollectControls(IGroup grp, WizardFormSpec controller)
		{
			grp.AddLabel(String.Format("This wizard helps you with converting your project to Zenranix 5.{0}{0}", Environment.NewLine), 0, FontStyle.Regular);
			grp.AddLabel("You need to complete the following steps:", 0, FontStyle.Regular);

			Wizard.AddStepsGrid(grp);

			if( Wizard.IsSignInRequired() && !ModelerGui.Instance.MxIDConnector.IsUserSignedIn )
			{
				grp.AddLabel(String.Format("{0}You need to be signed in to the App Store.", Environment.NewLine), 0, FontStyle.Regular);
				grp.AddLinkLabel("Click here to sign in", SignIn);
			}
			else
			{
				grp.AddLabel(String.Format("{0}Press 'Next' to continue.", Environment.NewLine), 0, FontStyle.Regular);
			}
		}

		private void SignIn()
		{
			ModelerGui.Instance.MxIDConnector.EnsureSignedIn(false);
			Wizard.RebuildContents();
		}

		public override bool IsNextButtonEnabled()
		{
			// Next stays disabled only while a step needs sign-in and the user is signed out.
			return !Wizard.IsSignInRequired() || ModelerGui.Instance.MxIDConnector.IsUserSignedIn;
		}
	}
}
