/*
 * Outer merge dialog that holds the chosen branch and revision range, and swaps its displayed
 * content between the wizard page and other pages. The caller's branch sequence is copied into a
 * list at construction. Pages use SetContent to show themselves and GetBackButton to return to the
 * wizard.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.VersionControl
{
    public class RevMergeForm : FormObjectWrapper
    {
        private readonly Core.IProject project;
        private readonly List<IRevLine> branches;
        private readonly MergeForm.RevMergeWizardForm wizardForm;

        public RevMergeForm(Core.IProject project, IEnumerable<IRevLine> branches)
        {
            this.project = project;
            this.branches = new List<IRevLine>(branches);
            this.wizardForm = new MergeForm.RevMergeWizardForm(this);
            this.ToWizard();
        }

        public void ToWizard()
        {
            this.SetContent(this.wizardForm);
        }

        public void SetContent(IFormObject content)
        {
            // Raising the change event after swapping the inner form updates the host dialog to
            // the new content.
            SetInner(content);
            RaiseControlValuesChanged();
        }

        public ButtonSpec GetBackButton()
        {
            // The action button reuses the same wizard instance, so values it holds are still
            // there when the user goes back.
            return new ActionButton("< Back", this.ToWizard);
        }

        public IRevLine Branch { get; set; }
        public RevLogItem StartRevision { get; set; }
        public RevLogItem EndRevision { get; set; }

        public List<IRevLine> Branches
        {
            get { return branches; }
        }

        public Core.IProject Project
        {
            get { return project; }
        }

        public bool ShowDialog()
        {
            var formConfig = new PropertiesFormConfig { HelpPageName = "Merge+Dialog", OKCaption = "Merge" };
            using (var dialog = new FormsForm("Merge", this, formConfig) { Width = 480 })
                return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK;
        }
    }
}
