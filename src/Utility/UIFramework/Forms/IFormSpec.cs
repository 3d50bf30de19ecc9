using System.Collections.Generic;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Utility.UIFramework.Forms
{
    /// <summary>
    /// A dialog described by its title, help page, width, controls and buttons.
    /// </summary>
    public interface IFormSpec
    {
        string Title { get; }

        string HelpPageName { get; }

        int Width { get; }

        int ControlMargin { get; }

        void CollectControls(IGroup grp, IUIFrameworkForm uiForm);

        IEnumerable<ButtonSpec> GetButtons(IUIFrameworkForm form);

        /// <summary>
        /// Called when OK is pressed and the fields validated; false keeps the dialog open.
        /// </summary>
        bool OnOKPressed();

        void OnShown(IUIFrameworkForm form);
    }
}
