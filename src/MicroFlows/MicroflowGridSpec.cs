/*
 * Property grid for microflows. It extends the shared grid with a Concurrent execution group
 * (disallow switch, error message, error microflow) and adds an allowed roles display to the
 * security controls.
 */
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows.Actions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.MicroFlows
{
	internal class MicroflowGridSpec : MicroflowBaseGridSpec<Microflow>
	{
		public MicroflowGridSpec(Microflow microflow) : base(microflow) { }

		public override void CollectControls(Utility.Forms.IGroup grp, IUIFrameworkForm uiForm)
		{
			base.CollectControls(grp, uiForm);

			var concurrentGrp = grp.AddGroupBox("Concurrent execution");
			// The switch is inverted: choosing Disallow = true stores AllowConcurrentExecution =
			// false, and the reverse.
			concurrentGrp.AddRadioButtonsBool("Disallow")
				.Get(() => !document.AllowConcurrentExecution)
				.Set(v => document.AllowConcurrentExecution = !v);

			concurrentGrp.AddTextBox("Error message")
				.Get(() => document.ConcurrencyErrorMessage)
				.Set(v => document.ConcurrencyErrorMessage = v)
				.SetEditorType(typeof(StringEditor));
			concurrentGrp.AddIdentifierSelector<MicroflowIdentifier, IMicroflow>(document,
																			   "Error microflow",
																			   (microflow) => CommonSelectors.SelectMicroflow(document, microflow))
													  .Get(() => document.ConcurrencyErrorMicroflowId)
													  .Set(v => document.ConcurrencyErrorMicroflowId = v);
		}

		protected override void AddSecurityControls(Utility.Forms.GroupBoxSpec securityGrp)
		{
			base.AddSecurityControls(securityGrp);

			// Only a getter is bound here, so the box shows the role summary and
			// ModuleRoleSelectorEditor is the declared editor type.
			securityGrp
				.AddTextBox("Allowed roles")
				.Get(()=>AllowedRolesString)
				.SetEditorType(typeof(ModuleRoleSelectorEditor));
		}

		string AllowedRolesString
		{
			// With no roles this reads "(none)"; with two roles named A and B it reads "A, B".
			get { return document.AllowedRoleIds.Count == 0 ? "(none)" : string.Join(", ", document.AllowedRoleIds.Select(uid=>uid.Name)); }
		}
	}
}
