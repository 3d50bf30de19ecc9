using System;

namespace Zenranix.Modeler.Utility.Forms
{
    /// <summary>
    /// How FormsForm shows a form object: captions and presence of the buttons, help page, sizing and
    /// layout options, and actions run when the form is shown, confirmed or cancelled.
    /// </summary>
    public class PropertiesFormConfig
    {
        public PropertiesFormConfig()
        {
            OKCaption = "OK";
            CancelCaption = "Cancel";
            ShowOKButton = true;
            AllowMaximize = true;
            AllowHorizontalResize = true;
        }

        public string HelpPageName { get; set; }

        public string OKCaption { get; set; }

        public string CancelCaption { get; set; }

        public bool ShowOKButton { get; set; }

        /// <summary>
        /// Runs after the form was confirmed and committed; returning false keeps the form open.
        /// </summary>
        public Func<bool> OKAction { get; set; }

        /// <summary>
        /// Runs after the form was cancelled.
        /// </summary>
        public Action CancelAction { get; set; }

        /// <summary>
        /// Runs once the form is on the screen.
        /// </summary>
        public Action ShownAction { get; set; }

        /// <summary>
        /// Leaves out the margin around the contents.
        /// </summary>
        public bool NoMargin { get; set; }

        public bool AllowMaximize { get; set; }

        public bool AllowHorizontalResize { get; set; }

        public bool LabelsAboveEditControls { get; set; }

        /// <summary>
        /// Shows the validation icons from the start instead of after the first OK.
        /// </summary>
        public bool AlwaysShowValidationIcons { get; set; }
    }
}
