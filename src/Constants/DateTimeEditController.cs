using System;
using System.Windows.Forms;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Constants
{
    /// <summary>
    /// A date and time picker bound to a DateTime (date and time of day, to the second).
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
            picker = new DateTimePicker
            {
                Format = DateTimePickerFormat.Custom,
                CustomFormat = "yyyy-MM-dd HH:mm:ss",
                Width = 160
            };
            picker.ValueChanged += (s, e) => Property.SetValue(picker.Value);
            return picker;
        }

        protected override void UpdateEditControl()
        {
            DateTime value = Property.GetValue();
            if (value < picker.MinDate)
            {
                value = picker.MinDate;
            }
            else if (value > picker.MaxDate)
            {
                value = picker.MaxDate;
            }
            if (picker.Value != value)
            {
                picker.Value = value;
            }
            picker.Enabled = Property.IsEditable;
        }

        public override bool Equals(object obj)
        {
            return obj is DateTimeEditController;
        }

        public override int GetHashCode()
        {
            return typeof(DateTimeEditController).GetHashCode();
        }
    }
}
