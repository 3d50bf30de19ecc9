/*
 * Puts DeployChoiceControl in a fixed-width "Deploy" dialog. A click on either picture button
 * stores the choice in DeployTo and raises OK, so a true result from ShowDialog means DeployTo
 * holds the user's choice.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Deployment
{
	public class DeployChoiceForm : FormObject
    {

		private readonly DeployChoiceControl control;

        public DeployChoiceForm()
        {
            
			control = new DeployChoiceControl();
			// Scales the designer size to the current DPI, just as the dialog width of 640 is
			// scaled below.
			control.Size = GraphicsUtil.FixForDpi(control.Size);
            control.ButtonClicked += v =>
                                         {
                                             DeployTo = v;
                                             base.RaiseOKPressed();
                                         };
		}

        public DeployToEnum DeployTo { get; private set; }

		public bool ShowDialog()
        {
            using (var formsForm = new FormsForm("Deploy", this, new PropertiesFormConfig { NoMargin = true, AllowMaximize = false, AllowHorizontalResize = false }){ Width= GraphicsUtil.FixForDpi(640)})
            {
                return formsForm.ShowDialog() == System.Windows.Forms.DialogResult.OK;
            }
        }

		public override void CollectControls(Utility.Forms.FormSpec form) {
        	form.AddUserControl(() => control);
        }

		/// <summary>
		/// Returning no buttons leaves the dialog without standard buttons, so the choice is made
		/// only through the control's picture buttons.
		/// </summary>
		public override IEnumerable<ButtonSpec> GetButtons(PropertiesFormConfig config) {
			return System.Linq.Enumerable.Empty<ButtonSpec>();
		}
    }
}
