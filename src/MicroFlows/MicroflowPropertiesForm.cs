/*
 * Extends the shared microflow properties dialog spec with the settings only a microflow has: its
 * allowed module roles, and whether concurrent runs are allowed, with the error message and error
 * microflow used when they are not. The constructor copies the document's values into private
 * fields, and the controls read and write only these copies. Apply writes them back after the base
 * class has written the common properties. The base class runs Apply inside one undo step when OK
 * is pressed.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.MicroFlows
{
    /// <summary>
    /// The properties dialog of a microflow: the common microflow properties, its allowed roles
    /// and its concurrent execution settings.
    /// </summary>
    public class MicroflowPropertiesForm : FormsForm
    {
        public MicroflowPropertiesForm(Microflow microflow)
            : base(new MicroflowPropertiesFormSpec(microflow))
        {
        }

        private class MicroflowPropertiesFormSpec : MicroflowBasePropertiesFormSpec<Microflow>
        {
            private List<ModuleRoleIdentifier> allowedRoleIds;
            private bool allowConcurrentExecution;
            private string concurrencyErrorMessage;
            private MicroflowIdentifier concurrencyErrorMicroflowId;

            public MicroflowPropertiesFormSpec(Microflow microflow)
                : base(microflow)
            {
                // ToList takes a separate list, so adding or removing roles in the dialog leaves
                // the microflow's own roles untouched until OK.
                allowedRoleIds = microflow.AllowedRoleIds.ToList();
                allowConcurrentExecution = microflow.AllowConcurrentExecution;
                concurrencyErrorMessage = microflow.ConcurrencyErrorMessage;
                concurrencyErrorMicroflowId = microflow.ConcurrencyErrorMicroflowId;
            }

            public override void CollectControls(IGroup grp, IUIFrameworkForm uiForm)
            {
                // The base adds the Common, Output, Usage and Security groups first, so Concurrent
                // execution is shown after them.
                base.CollectControls(grp, uiForm);

                var concurrentGroup = grp.AddGroupBox("Concurrent execution");
                // "Disallow" is the negation of AllowConcurrentExecution.
                concurrentGroup.AddRadioButtonsBool("Disallow")
                    .Get(() => !allowConcurrentExecution)
                    .Set(v => allowConcurrentExecution = !v);
                concurrentGroup.AddTextBox("Error message")
                    .Get(() => concurrencyErrorMessage)
                    .Set(v => concurrencyErrorMessage = v);
                concurrentGroup.AddIdentifierSelector<MicroflowIdentifier, IMicroflow>(document, "Error microflow",
                        microflow => CommonSelectors.SelectMicroflow(document, microflow))
                    .Get(() => concurrencyErrorMicroflowId)
                    .Set(v => concurrencyErrorMicroflowId = v);
            }

            /// <summary>
            /// The base CollectControls calls this while building the Security group, so the role
            /// selector appears below Apply entity access.
            /// </summary>
            protected override void AddSecurityControls(GroupBoxSpec securityGroup)
            {
                base.AddSecurityControls(securityGroup);

                // Each change from the selector is stored as a new list rather than the control's
                // own collection.
                securityGroup
                    .AddFormControl("Allowed roles", new ModuleRoleSelectorEditController(document.GetModule(), 120, true))
                    .Get(() => allowedRoleIds)
                    .Set(v => allowedRoleIds = v.ToList());
            }

            protected override void Apply()
            {
                // The common properties are written first, then the microflow-only ones, all
                // within the single undo step that OnOKPressed starts.
                base.Apply();
                document.SetAllowedRoles(allowedRoleIds);
                document.AllowConcurrentExecution = allowConcurrentExecution;
                document.ConcurrencyErrorMessage = concurrencyErrorMessage;
                document.ConcurrencyErrorMicroflowId = concurrencyErrorMicroflowId;
            }
        }
    }
}
