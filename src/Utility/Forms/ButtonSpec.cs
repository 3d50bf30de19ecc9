using System;

namespace Zenranix.Modeler.Utility.Forms
{
    /// <summary>
    /// A button at the bottom of a form.
    /// </summary>
    public abstract class ButtonSpec
    {
        protected ButtonSpec(string caption, bool isDefault, bool enabled)
        {
            Caption = caption;
            IsDefault = isDefault;
            Enabled = enabled;
        }

        public string Caption { get; private set; }

        /// <summary>
        /// Whether Enter presses this button.
        /// </summary>
        public bool IsDefault { get; private set; }

        public bool Enabled { get; private set; }
    }

    /// <summary>
    /// Validates and commits the form, then closes it with OK.
    /// </summary>
    public class OkButton : ButtonSpec
    {
        public OkButton(string caption = "OK", bool isDefault = true, bool alignLeft = false, bool enabled = true)
            : base(caption, isDefault, enabled)
        {
            AlignLeft = alignLeft;
        }

        public bool AlignLeft { get; private set; }
    }

    /// <summary>
    /// Runs an action and leaves the form open; without an action the button is disabled.
    /// </summary>
    public class ActionButton : ButtonSpec
    {
        public ActionButton(string caption, Action action = null, bool isDefault = false)
            : base(caption, isDefault, action != null)
        {
            Action = action;
        }

        public Action Action { get; private set; }
    }
}
