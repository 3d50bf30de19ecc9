namespace Zenranix.Modeler.Utility.Forms
{
    /// <summary>
    /// How a FormsControl lays out and validates its fields.
    /// </summary>
    public class FormsControlConfig
    {
        public bool LabelsAboveEditControls { get; set; }

        /// <summary>
        /// Shows the validation icons from the start instead of after the first validation.
        /// </summary>
        public bool AlwaysShowValidationIcons { get; set; }
    }
}
