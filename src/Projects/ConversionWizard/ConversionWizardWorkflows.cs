/*
 * Base classes for conversion wizard pages. Each page has a title, the conversion state it
 * represents and access to its wizard, and pages with a Next button ask the wizard for the page
 * that follows.
 */
using System.ComponentModel.Composition;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Packages;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;
using Zenranix.Modeler.WindowsShell;

namespace Zenranix.Modeler.Projects.ConversionWizard
{
    public abstract class ConversionWizardForm : IWizardForm
    {
        private readonly ConversionWizard wizard;

        public abstract string Title { get; }

        public abstract ConversionState ConversionState { get; }

        public ConversionWizard Wizard { get { return wizard;} }

        public virtual bool SignInRequired { get { return false; } }

        protected ConversionWizardForm(ConversionWizard wizard)
        {
            this.wizard = wizard;
        }

        public virtual void Activated() { }
        public abstract void CollectControls(IGroup grp, WizardFormSpec controller);

    }

    public abstract class ConversionWizardNextForm : ConversionWizardForm, IHasNextWizardForm
    {
        protected ConversionWizardNextForm(ConversionWizard wizard)
            : base(wizard)
        {
        }

        public virtual bool Skip()
        {
            return false;
        }

        public IWizardForm Next(bool skip)
        {
            // A skip, or a Next press that NextButtonPressed accepts, moves to Wizard.GetNextForm;
            // a refused press returns this page, so the wizard stays where it is.
            return skip || NextButtonPressed() ? Wizard.GetNextForm(this) : this;
        }

        public abstract bool IsNextButtonEnabled();

        /// <summary>
        /// Subclasses override this to validate or act on Next; the default always accepts.
        /// </summary>
        protected virtual bool NextButtonPressed()
        {
            return true;
        }
    }
}
