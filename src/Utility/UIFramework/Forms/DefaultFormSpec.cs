using System.Collections.Generic;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Utility.UIFramework.Forms
{
    /// <summary>
    /// Base of the form specifications: no help page, the default width, OK and Cancel.
    /// </summary>
    public abstract class DefaultFormSpec : IFormSpec
    {
        public abstract string Title { get; }

        public virtual string HelpPageName
        {
            get { return null; }
        }

        public virtual int Width
        {
            get { return 480; }
        }

        /// <summary>
        /// Width of the label column; 0 to fit the labels.
        /// </summary>
        public virtual int ControlMargin
        {
            get { return 0; }
        }

        public abstract void CollectControls(IGroup grp, IUIFrameworkForm uiForm);

        public virtual IEnumerable<ButtonSpec> GetButtons(IUIFrameworkForm form)
        {
            yield return new OkButton();
            yield return new CancelButton();
        }

        public virtual bool OnOKPressed()
        {
            return true;
        }

        public virtual void OnShown(IUIFrameworkForm form)
        {
        }
    }
}
