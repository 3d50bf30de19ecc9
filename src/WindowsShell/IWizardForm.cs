using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.WindowsShell
{
    /// <summary>
    /// One page of a wizard.
    /// </summary>
    public interface IWizardForm
    {
        string Title { get; }

        /// <summary>
        /// Called each time the page becomes the wizard's current page.
        /// </summary>
        void Activated();

        void CollectControls(IGroup grp, WizardFormSpec controller);
    }

    /// <summary>
    /// A page with a Next button.
    /// </summary>
    public interface IHasNextWizardForm : IWizardForm
    {
        /// <summary>
        /// Whether the wizard passes over this page on its way forward.
        /// </summary>
        bool Skip();

        /// <summary>
        /// The page after this one (this page itself when it cannot be left yet); skip says that the
        /// page is passed over.
        /// </summary>
        IWizardForm Next(bool skip);

        bool IsNextButtonEnabled();
    }

    /// <summary>
    /// A page on which the wizard can be finished.
    /// </summary>
    public interface IFinalWizardForm : IWizardForm
    {
        /// <summary>
        /// Called when Finish is pressed; false keeps the wizard open.
        /// </summary>
        bool PressOk();
    }
}
