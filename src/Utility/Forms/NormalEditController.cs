using System;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility.Forms
{
    /// <summary>
    /// Base of the edit controllers: creates the control for a field, shows the property's value in it
    /// and writes the user's changes back through the property. When the form collects its fields
    /// again, a field of the same name, kind of controller and control settings keeps its controller
    /// and control.
    /// </summary>
    public abstract class NormalEditController<T>
    {
        private bool created;

        protected NormalEditController(bool showLabel)
        {
            ShowLabel = showLabel;
        }

        public bool ShowLabel { get; private set; }

        protected FormProperty<T> Property { get; private set; }

        protected Control EditControl { get; private set; }

        /// <summary>
        /// Whether the control may grow in height with the form.
        /// </summary>
        public virtual bool IsResizable
        {
            get { return false; }
        }

        protected abstract Control CreateEditControl();

        protected abstract void UpdateEditControl();

        /// <summary>
        /// Called before the form validates and commits; a controller that writes its value only on
        /// demand does it here.
        /// </summary>
        protected virtual void CommitEdit()
        {
        }

        /// <summary>
        /// Tells the form that the value changed outside SetValue.
        /// </summary>
        protected void RaisePropertyValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged();
            }
        }

        internal event Action ValueChanged;

        internal Control Create(FormProperty<T> property)
        {
            Property = property;
            EditControl = CreateEditControl();
            created = true;
            return EditControl;
        }

        /// <summary>
        /// The settings that the control is made with (masking, lines, a range); the field's shape holds
        /// them, so a field whose new controller has other settings gets the control that one makes.
        /// </summary>
        internal virtual string ControlSettings
        {
            get { return ""; }
        }

        /// <summary>
        /// Takes over what the controller collected anew for the same field was made with (a
        /// language, a context, the choices), keeping the control.
        /// </summary>
        internal virtual void TakeOver(NormalEditController<T> other)
        {
        }

        internal void Bind(FormProperty<T> property)
        {
            Property = property;
        }

        internal void Update()
        {
            if (created)
            {
                UpdateEditControl();
            }
        }

        internal void Commit()
        {
            if (created)
            {
                CommitEdit();
            }
        }

        public bool Equals(NormalEditController<T> other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return other.GetType() == GetType() && other.ShowLabel == ShowLabel;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as NormalEditController<T>);
        }

        public override int GetHashCode()
        {
            return (GetType().GetHashCode() * 397) ^ ShowLabel.GetHashCode();
        }
    }
}
