/*
 * Shows a form object's fields in a FormsControl above a panel of buttons, and wraps an IFormSpec
 * in the private FormSpecObject adapter so that it can be shown the same way. The constructor
 * gives the FormsControl a collector that builds a fresh FormSpec on each call, and subscribes to
 * the form object's events. After every change, the buttons are compared with the last set and
 * rebuilt only if they differ. OK runs these steps in order: pending edits are written, every
 * field is validated, then BeforeCommit, OKAction, the OK result and AfterCommit. Any close
 * without OK runs the cancel action.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.Utility.Forms
{
    /// <summary>
    /// The dialog that shows a form object (or a form specification): its fields with the getters'
    /// values, changes written through the setters, and its buttons. OK validates every field first and
    /// shows what fails; only then the form object commits. Cancel closes without committing.
    /// </summary>
    public class FormsForm : ModelerForm, IUIFrameworkForm
    {
        /// <summary>
        /// Height of the button strip at the bottom. DoLayout subtracts it from the client height
        /// and FitHeight adds it.
        /// </summary>
        private const int BUTTON_AREA = 44;
        private readonly IFormObject formObject;
        private readonly PropertiesFormConfig config;
        private readonly FormsControl formsControl;
        private readonly Panel buttonPanel;
        private readonly int margin;
        private readonly Action shown;
        private readonly IFormSpec spec;
        /// <summary>
        /// Key of the button set last built, which lets UpdateButtons keep the existing buttons
        /// when nothing relevant changed.
        /// </summary>
        private string buttonShape;
        /// <summary>
        /// Stops Commit from running again while it is already running, for example when the form
        /// object raises OKPressed during a commit.
        /// </summary>
        private bool committing;

        /// <summary>
        /// A null config becomes the defaults, and the form has no spec and a control margin of 0.
        /// </summary>
        public FormsForm(string title, IFormObject formObject, PropertiesFormConfig config = null)
            : this(title, formObject, config ?? new PropertiesFormConfig(), null, 0)
        {
        }

        public FormsForm(IFormObject formObject)
            : this("", formObject)
        {
        }

        public FormsForm(IFormSpec spec)
            : this(spec.Title, new FormSpecObject(spec), new PropertiesFormConfig { HelpPageName = spec.HelpPageName }, spec, spec.ControlMargin)
        {
            // Set after the private constructor, whose default width of 480 it replaces.
            Width = spec.Width;
        }

        private FormsForm(string title, IFormObject formObject, PropertiesFormConfig config, IFormSpec spec, int controlMargin)
        {
            this.formObject = formObject;
            this.config = config;
            this.spec = spec;
            // The adapter needs the form before formsControl.Init below, because Init collects the
            // specification at once and CollectControls passes Form to the spec.
            var specObject = formObject as FormSpecObject;
            if (specObject != null)
            {
                specObject.Form = this;
                shown = () => specObject.Spec.OnShown(this);
            }
            // The 12-pixel margin surrounds the fields, and LayoutButtons also keeps it at the
            // button strip's edges.
            margin = config.NoMargin ? 0 : 12;

            Text = title;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ShowIcon = false;
            MinimizeBox = false;
            MaximizeBox = config.AllowMaximize;
            KeyPreview = true;
            Font = SystemFonts.MessageBoxFont;

            formsControl = new FormsControl();
            buttonPanel = new Panel();
            // Buttons are repositioned whenever the panel lays out, for example on resize.
            buttonPanel.Layout += (s, e) => LayoutButtons();
            Controls.Add(formsControl);
            Controls.Add(buttonPanel);

            formObject.ControlValuesChanged += OnControlValuesChanged;
            // Lets the form object confirm the form itself, going through the same validation as
            // the OK button.
            formObject.OKPressed += Commit;
            formsControl.ValuesChanged += UpdateButtons;
            // The collector runs now and after every change, each time on a new FormSpec, so the
            // control margin applies to every collection.
            formsControl.Init(() =>
            {
                var formSpec = new FormSpec { ControlMargin = controlMargin };
                formObject.CollectControls(formSpec);
                return formSpec;
            }, config.LabelsAboveEditControls, config.AlwaysShowValidationIcons);

            Width = 480;
            Layout += (s, e) => DoLayout();
            // On this first call buttonShape is null, so the buttons are always built.
            UpdateButtons();
        }

        /// <summary>
        /// The object shown.
        /// </summary>
        public IFormObject FormObject
        {
            get { return formObject; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The height is fitted once the form is loaded, and again whenever the fields are made
            // anew. The handler is attached only here, so builds before loading do not resize the
            // form.
            FitHeight();
            formsControl.PreferredHeightChanged += FitHeight;
        }

        /// <summary>
        /// Sizes the form to its fields, up to the maximum height, past which they scroll; again when
        /// the fields are made anew (another choice may show other fields).
        /// </summary>
        private void FitHeight()
        {
            // Earlier limits are cleared first so that they do not clamp the new ClientSize.
            MinimumSize = Size.Empty;
            MaximumSize = Size.Empty;
            int contentHeight = formsControl.GetPreferredHeight(ClientSize.Width - 2 * margin);
            // Example: fields needing 300 with a margin of 12 give 300 + 24 + 44 = 368.
            int preferred = contentHeight + 2 * margin + BUTTON_AREA;
            // Without a spec maximum, the limit is the screen's working area less 60.
            int max = (formsControl.Spec.MaxFormHeight > 0 ? formsControl.Spec.MaxFormHeight : Screen.FromControl(this).WorkingArea.Height - 60);
            if (preferred > max)
            {
                // The fields are measured again, narrower by the scroll bar's width, because the
                // scroll bar takes that room.
                formsControl.ScrollContents(formsControl.GetPreferredHeight(ClientSize.Width - 2 * margin - SystemInformation.VerticalScrollBarWidth));
            }
            ClientSize = new Size(ClientSize.Width, Math.Min(preferred, max));
            // The minimum height is the window frame plus the fitted client height, so the form
            // cannot shrink below its fitted size.
            MinimumSize = new Size(Math.Min(Width, 300), Height - ClientSize.Height + Math.Min(preferred, max));
            // Without resizable fields the height is fixed, and the width is fixed too unless
            // horizontal resizing is allowed. With resizable fields and horizontal resizing
            // allowed, no maximum is set.
            if (!formsControl.IsResizable)
            {
                MaximumSize = new Size(config.AllowHorizontalResize ? int.MaxValue : Width, Height);
            }
            else if (!config.AllowHorizontalResize)
            {
                MaximumSize = new Size(Width, int.MaxValue);
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The first field gets focus before the shown callbacks run, so those callbacks can
            // still move the focus.
            formsControl.FocusFirst();
            if (shown != null)
            {
                shown();
            }
            if (config.ShownAction != null)
            {
                config.ShownAction();
            }
        }

        private void DoLayout()
        {
            // Math.Max keeps the sizes at least 1 when the form is very small.
            formsControl.SetBounds(margin, margin, Math.Max(ClientSize.Width - 2 * margin, 1), Math.Max(ClientSize.Height - 2 * margin - BUTTON_AREA, 1));
            buttonPanel.SetBounds(0, ClientSize.Height - BUTTON_AREA, ClientSize.Width, BUTTON_AREA);
        }

        private void OnControlValuesChanged()
        {
            formsControl.OnValueChanged();
            UpdateButtons();
        }

        /// <summary>
        /// Makes the buttons again when the form object now wants other buttons.
        /// </summary>
        private void UpdateButtons()
        {
            // The spec's title is read again because it may change with the values.
            if (spec != null && Text != spec.Title)
            {
                Text = spec.Title;
            }
            List<ButtonSpec> specs = formObject.GetButtons(config).ToList();
            // Example key: "OkButtonOKTrueTrue|CancelButtonCancelTrueFalse". Any change in type,
            // caption, enabled state or default flag rebuilds the buttons.
            string shape = string.Join("|", specs.Select(b => b.GetType().Name + b.Caption + b.Enabled + b.IsDefault));
            // Validates without showing icons. Any blocking error disables OK.
            bool blocked = formsControl.Validate(false).Any(v => v.Type == ValidationType.BlockingError);
            // When the set is unchanged, only the OK buttons' enabled state is updated.
            if (shape == buttonShape)
            {
                foreach (Button okButton in buttonPanel.Controls.OfType<Button>().Where(b => b.Tag is OkButton))
                {
                    okButton.Enabled = ((OkButton)okButton.Tag).Enabled && !blocked;
                }
                return;
            }
            buttonShape = shape;
            buttonPanel.Controls.Clear();
            AcceptButton = null;
            CancelButton = null;
            // Added in reverse because LayoutButtons places right-aligned buttons from the right
            // edge in control order, so the right-aligned buttons appear left to right in spec
            // order.
            foreach (ButtonSpec spec in specs.AsEnumerable().Reverse())
            {
                var button = new Button { Text = spec.Caption, Tag = spec, Enabled = spec.Enabled };
                button.Size = new Size(ButtonWidth(spec.Caption, Font), 23);
                var ok = spec as OkButton;
                ButtonSpec s = spec;
                button.Click += (o, e) => Press(s);
                if (ok != null)
                {
                    button.Enabled = spec.Enabled && !blocked;
                }
                buttonPanel.Controls.Add(button);
                if (spec.IsDefault)
                {
                    AcceptButton = button;
                }
                var cancel = spec as CancelButton;
                // Only a cancel button marked IsCancel becomes the form's CancelButton, which
                // Escape presses.
                if (cancel != null && cancel.IsCancel)
                {
                    CancelButton = button;
                }
            }
            LayoutButtons();
        }

        /// <summary>
        /// A button as wide as its caption, at least the standard 75 (Mono's Button.PreferredSize is
        /// its default size); the message boxes size theirs by it too.
        /// </summary>
        internal static int ButtonWidth(string caption, Font font)
        {
            // Example: a caption measuring 40 gives 56 and is raised to 75, while one measuring 80
            // gives 96.
            return Math.Max(75, TextRenderer.MeasureText(caption, font).Width + 16);
        }

        /// <summary>
        /// Puts the buttons at the right of the button area, those aligned left at its left.
        /// </summary>
        private void LayoutButtons()
        {
            // Example: in a panel 480 wide with two 75-wide buttons, the first is placed at 393,
            // then right becomes 387 and the second is placed at 312.
            int right = buttonPanel.ClientSize.Width - margin;
            int left = margin;
            foreach (Button button in buttonPanel.Controls.OfType<Button>())
            {
                var ok = button.Tag as OkButton;
                if (ok != null && ok.AlignLeft)
                {
                    // A 23-high button at y = 10 roughly centres in the 44-high strip.
                    button.Location = new Point(left, 10);
                    left += button.Width + 6;
                }
                else
                {
                    right -= button.Width;
                    button.Location = new Point(right, 10);
                    right -= 6;
                }
            }
        }

        private void Press(ButtonSpec spec)
        {
            if (spec is OkButton)
            {
                Commit();
            }
            else if (spec is CancelButton)
            {
                Cancel();
            }
            else
            {
                var action = spec as ActionButton;
                if (action != null && action.Action != null)
                {
                    // The action may change values, so the fields are collected and refreshed
                    // again and the buttons re-checked.
                    action.Action();
                    formsControl.OnValueChanged();
                    UpdateButtons();
                }
            }
        }

        /// <summary>
        /// Validates every field; when something fails it is shown and the form stays open. Otherwise
        /// the form object commits and the form closes with OK.
        /// </summary>
        public void Commit()
        {
            if (committing)
            {
                return;
            }
            committing = true;
            try
            {
                // Controllers that write on demand must write before validation, otherwise
                // validation would check stale values.
                formsControl.CommitEdits();
                // Turns the validation icons on for the rest of the form's life.
                if (!formsControl.ValidateProperties())
                {
                    // Failures are collected again for the message: a single failure's message is
                    // shown alone, and several are listed one per line.
                    List<Validation> failures = formsControl.Validate(false);
                    Dialogs.Error(failures.Count == 1
                        ? failures[0].Message
                        : "Please correct the following:" + Environment.NewLine + string.Join(Environment.NewLine, failures.Select(f => "- " + f.Message)));
                    // Brings the OK buttons' enabled state up to date after the failed attempt.
                    UpdateButtons();
                    return;
                }
                if (!formObject.BeforeCommit())
                {
                    // BeforeCommit may have changed values, so the fields show them while the form
                    // stays open.
                    formsControl.RefreshValues();
                    return;
                }
                // A false result from OKAction also keeps the form open, even though BeforeCommit
                // has already run.
                if (config.OKAction != null && !config.OKAction())
                {
                    return;
                }
                // On a modal form, setting DialogResult closes it, and only a form that is not
                // modal needs Close.
                DialogResult = DialogResult.OK;
                formObject.AfterCommit();
                if (!Modal)
                {
                    Close();
                }
            }
            finally
            {
                committing = false;
            }
        }

        public void Cancel()
        {
            // As in Commit, a modal form closes by setting DialogResult alone.
            DialogResult = DialogResult.Cancel;
            if (!Modal)
            {
                Close();
            }
        }

        /// <summary>
        /// However the form was closed without OK (Cancel, Escape, the close box), the cancel action
        /// runs.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // Any result other than OK counts as cancelled, including the close box and Escape.
            if (DialogResult != DialogResult.OK && config.CancelAction != null)
            {
                config.CancelAction();
            }
        }

        public void RebuildContents()
        {
            formsControl.RebuildContents();
            UpdateButtons();
            // Layout is forced only once the window exists.
            if (IsHandleCreated)
            {
                PerformLayout();
            }
        }

        protected override string GetHelpPageName()
        {
            return config.HelpPageName;
        }

        /// <summary>
        /// Shows a form specification as a form object.
        /// </summary>
        private class FormSpecObject : IFormObject
        {
            public FormSpecObject(IFormSpec spec)
            {
                Spec = spec;
            }

            public IFormSpec Spec { get; private set; }

            public FormsForm Form { get; set; }

            public void CollectControls(FormSpec form)
            {
                Spec.CollectControls(form, Form);
            }

            /// <summary>
            /// The spec's OK handler decides whether committing goes on.
            /// </summary>
            public bool BeforeCommit()
            {
                return Spec.OnOKPressed();
            }

            public void AfterCommit()
            {
            }

            public void FocusElement(object obj)
            {
            }

            public IEnumerable<ButtonSpec> GetButtons(PropertiesFormConfig config)
            {
                // The form is passed so that the spec can build buttons bound to it.
                return Spec.GetButtons(Form);
            }

            /// <summary>
            /// Subscriptions are discarded, so this adapter never raises either event.
            /// </summary>
            public event Action ControlValuesChanged
            {
                add { }
                remove { }
            }

            public event Action OKPressed
            {
                add { }
                remove { }
            }
        }
    }
}
