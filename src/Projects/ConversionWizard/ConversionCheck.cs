/*
 * Project check, exported through MEF as an IProjectCheck, that reports one error whenever the
 * project's stored conversion state is not Finished. The error is attached to a nested Location
 * whose GoTo opens the conversion wizard at the saved state, so double-clicking the error resumes
 * conversion from there; its module, document and element texts are only dash placeholders.
 */
using System.ComponentModel.Composition;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.Projects.ConversionWizard
{
	[Export(typeof (IProjectCheck))]
	public class ConversionCheck : IProjectCheck
	{
		public CheckOrder CheckOrder
		{
			get { return CheckOrder.BeforeCheckUsages; }
		}

		public float Weight
		{
			get { return 2.0f; }
		}

		public void Check(IProject project, Problems problems)
		{
			var projectState = project.Settings.ConversionState;

			// Returning early adds nothing, so a converted project shows no conversion error.
			if( projectState == ConversionState.Finished )
			{
				return;
			}

			problems.AddError("This project needs to be converted. Please double-click this error to start the Conversion Wizard.").
				At(new ConversionWizardLocation(project, projectState));
		}

		class ConversionWizardLocation : Location
		{
			readonly IProject project;
			readonly ConversionState conversionState;

			public ConversionWizardLocation(IProject project, ConversionState conversionState)
			{
				this.project = project;
				this.conversionState = conversionState;
			}

			public override void GoTo()
			{
				ConversionWizardStarter.Start(project, conversionState, true);
			}

			public override string GetModuleText()
			{
				return "-";
			}

			public override string GetDocumentText()
			{
				return "-";
			}

			public override string GetElementText()
			{
				return "-";
			}

			public override string ToString()
			{
				return "Conversion Wizard";
			}
		}
	}
}
