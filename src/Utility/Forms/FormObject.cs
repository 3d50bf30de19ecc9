using System;
using System.Collections.Generic;

namespace Zenranix.Modeler.Utility.Forms
{
    /// <summary>
    /// What FormsForm shows: an object that lists its fields in a FormSpec and is told when the form is
    /// committed.
    /// </summary>
    public interface IFormObject
    {
        /// <summary>
        /// Fills the specification; called again after every change so that the fields can depend on
        /// the values.
        /// </summary>
        void CollectControls(FormSpec form);

        /// <summary>
        /// Called when OK is pressed and every field validated; false keeps the form open.
        /// </summary>
        bool BeforeCommit();

        void AfterCommit();

        void FocusElement(object obj);

        IEnumerable<ButtonSpec> GetButtons(PropertiesFormConfig config);

        /// <summary>
        /// Raised when values changed outside the form's fields; the form refreshes.
        /// </summary>
        event Action ControlValuesChanged;

        /// <summary>
        /// Raised to confirm the form as if OK was pressed.
        /// </summary>
        event Action OKPressed;
    }

    /// <summary>
    /// Base class of the program's form objects.
    /// </summary>
    public abstract class FormObject : IFormObject
    {
        public virtual void CollectControls(FormSpec form)
        {
        }

        public virtual bool BeforeCommit()
        {
            return true;
        }

        public virtual void AfterCommit()
        {
        }

        public virtual void FocusElement(object obj)
        {
        }

        /// <summary>
        /// OK (unless the configuration hides it) and Cancel.
        /// </summary>
        public virtual IEnumerable<ButtonSpec> GetButtons(PropertiesFormConfig config)
        {
            if (config.ShowOKButton)
            {
                yield return new OkButton(config.OKCaption);
            }
            yield return GetCancelButton(config);
        }

        public static ButtonSpec GetCancelButton(PropertiesFormConfig config)
        {
            return new CancelButton(config.CancelCaption);
        }

        public event Action ControlValuesChanged;

        public event Action OKPressed;

        protected void RaiseControlValuesChanged()
        {
            if (ControlValuesChanged != null)
            {
                ControlValuesChanged();
            }
        }

        protected void RaiseOKPressed()
        {
            if (OKPressed != null)
            {
                OKPressed();
            }
        }
    }

    /// <summary>
    /// A form object that shows another one, which can be swapped while the form is open (wizards).
    /// </summary>
    public abstract class FormObjectWrapper : FormObject
    {
        private IFormObject inner;

        protected void SetInner(IFormObject formObject)
        {
            if (inner != null)
            {
                inner.ControlValuesChanged -= RaiseControlValuesChanged;
                inner.OKPressed -= RaiseOKPressed;
            }
            inner = formObject;
            inner.ControlValuesChanged += RaiseControlValuesChanged;
            inner.OKPressed += RaiseOKPressed;
        }

        public override void CollectControls(FormSpec form)
        {
            inner.CollectControls(form);
        }

        public override bool BeforeCommit()
        {
            return inner.BeforeCommit();
        }

        public override void AfterCommit()
        {
            inner.AfterCommit();
        }

        public override void FocusElement(object obj)
        {
            inner.FocusElement(obj);
        }

        public override IEnumerable<ButtonSpec> GetButtons(PropertiesFormConfig config)
        {
            return inner.GetButtons(config);
        }
    }
}
