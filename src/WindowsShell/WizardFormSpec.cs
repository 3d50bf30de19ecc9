using System.Collections.Generic;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.WindowsShell
{
    /// <summary>
    /// A dialog that shows one wizard page at a time, with Back, Next, Finish and Cancel. Next asks the
    /// current page for the page after it (passing over pages that want to be skipped) and remembers
    /// the pages left behind for Back; Finish is for the final pages.
    /// </summary>
    public abstract class WizardFormSpec : DefaultFormSpec
    {
        protected readonly Stack<IWizardForm> history = new Stack<IWizardForm>();
        private IUIFrameworkForm uiForm;

        /// <summary>
        /// The page shown.
        /// </summary>
        public IWizardForm CurrentForm { get; private set; }

        public override string Title
        {
            get { return CurrentForm != null ? CurrentForm.Title : ""; }
        }

        protected virtual string NextCaption
        {
            get { return "&Next >"; }
        }

        protected virtual string BackCaption
        {
            get { return "< &Back"; }
        }

        protected virtual string FinishCaption
        {
            get { return "&Finish"; }
        }

        protected virtual bool HasBackButton
        {
            get { return true; }
        }

        protected virtual bool HasNextButton
        {
            get { return true; }
        }

        protected virtual bool HasCancelButton
        {
            get { return true; }
        }

        protected virtual bool IsFinishButtonEnabled
        {
            get { return CurrentForm is IFinalWizardForm; }
        }

        protected virtual int MinimumHeight
        {
            get { return 0; }
        }

        /// <summary>
        /// Shows the page.
        /// </summary>
        public virtual bool SetForm(IWizardForm form)
        {
            CurrentForm = form;
            form.Activated();
            RebuildContents();
            return true;
        }

        /// <summary>
        /// Goes back to a page left earlier.
        /// </summary>
        protected virtual bool SetBackForm(IWizardForm form)
        {
            return SetForm(form);
        }

        public void RebuildContents()
        {
            if (uiForm != null)
            {
                uiForm.RebuildContents();
            }
        }

        public override void CollectControls(IGroup grp, IUIFrameworkForm form)
        {
            uiForm = form;
            if (CurrentForm != null)
            {
                CurrentForm.CollectControls(grp, this);
            }
        }

        public override IEnumerable<ButtonSpec> GetButtons(IUIFrameworkForm form)
        {
            if (HasBackButton)
            {
                yield return new ActionButton(BackCaption, history.Count > 0 ? Back : (System.Action)null);
            }
            var hasNext = CurrentForm as IHasNextWizardForm;
            if (HasNextButton)
            {
                yield return new ActionButton(NextCaption, hasNext != null && hasNext.IsNextButtonEnabled() ? Next : (System.Action)null, hasNext != null);
            }
            yield return new OkButton(FinishCaption, hasNext == null, false, IsFinishButtonEnabled);
            if (HasCancelButton)
            {
                yield return new CancelButton();
            }
        }

        private void Next()
        {
            var current = CurrentForm as IHasNextWizardForm;
            if (current == null)
            {
                return;
            }
            IWizardForm next = current.Next(false);
            while (next != CurrentForm && next is IHasNextWizardForm && ((IHasNextWizardForm)next).Skip())
            {
                history.Push(next);
                next = ((IHasNextWizardForm)next).Next(true);
            }
            if (next != CurrentForm)
            {
                history.Push(CurrentForm);
                SetForm(next);
            }
        }

        private void Back()
        {
            IWizardForm previous = history.Pop();
            // Pages that were passed over on the way forward are passed over on the way back too.
            while (history.Count > 0 && previous is IHasNextWizardForm && ((IHasNextWizardForm)previous).Skip())
            {
                previous = history.Pop();
            }
            SetBackForm(previous);
        }

        public override bool OnOKPressed()
        {
            var final = CurrentForm as IFinalWizardForm;
            return final == null || final.PressOk();
        }
    }
}
