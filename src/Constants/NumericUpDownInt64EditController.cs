/*
 * Binds a long property to a NumericUpDown that is created with fixed bounds and step. Edits in
 * the control write back through ValueChanged, and UpdateEditControl pushes the property value
 * into the control.
 */
using System;
using System.Windows.Forms;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Constants
{
    /// <summary>
    /// A numeric up-down bound to a long (NumericUpDownEditController is for an int).
    /// </summary>
    public class NumericUpDownInt64EditController : NormalEditController<long>
    {
        private readonly long minimum;
        private readonly long maximum;
        private readonly long increment;
        private NumericUpDown upDown;

        public NumericUpDownInt64EditController(long minimum, long maximum, long increment, bool showLabel)
            : base(showLabel)
        {
            this.minimum = minimum;
            this.maximum = maximum;
            this.increment = increment;
        }

        protected override Control CreateEditControl()
        {
            upDown = new NumericUpDown { Minimum = minimum, Maximum = maximum, Increment = increment, Width = 160 };
            upDown.ValueChanged += (s, e) => Property.SetValue((long)upDown.Value);
            return upDown;
        }

        protected override void UpdateEditControl()
        {
            // NumericUpDown throws on a Value outside Minimum and Maximum, so the property value
            // is clamped first: with bounds 0 to 100, a stored 250 shows as 100.
            decimal value = Math.Max(minimum, Math.Min(maximum, Property.GetValue()));
            // Assigning only on a change keeps ValueChanged from firing and writing an unchanged
            // value back.
            if (upDown.Value != value)
            {
                upDown.Value = value;
            }
            upDown.Enabled = Property.IsEditable;
        }
    }
}
