using System;
using System.Windows.Forms;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Constants
{
    /// <summary>
    /// A date and time picker bound to a DateTime, to the second (the constant stores its value in
    /// the sortable "s" format).
    /// </summary>
    public class DateTimeEditController : NormalEditController<DateTime>
    {
        private DateTimePicker picker;

        public DateTimeEditController()
            : base(true)
        {
        }

        protected override Control CreateEditControl()
        {
            picker = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm:ss", Width = 160 };
            picker.ValueChanged += (s, e) => Property.SetValue(picker.Value);
            return picker;
        }

        protected override void UpdateEditControl()
        {
            // The picker cannot show dates outside its own range; those are shown at its limit.
            var value = Property.GetValue();
            if (value < DateTimePicker.MinimumDateTime)
                value = DateTimePicker.MinimumDateTime;
            if (value > DateTimePicker.MaximumDateTime)
                value = DateTimePicker.MaximumDateTime;
            if (picker.Value != value)
                picker.Value = value;
            picker.Enabled = Property.IsEditable;
        }
    }
}
