namespace Zenranix.Modeler.Utility.UIFramework.Forms
{
    /// <summary>
    /// The dialog that shows a form specification, as the specification sees it.
    /// </summary>
    public interface IUIFrameworkForm
    {
        /// <summary>
        /// Collects the controls again and shows them anew.
        /// </summary>
        void RebuildContents();

        /// <summary>
        /// Confirms the dialog as if OK was pressed (validation first).
        /// </summary>
        void Commit();

        /// <summary>
        /// Closes the dialog without committing.
        /// </summary>
        void Cancel();
    }
}
