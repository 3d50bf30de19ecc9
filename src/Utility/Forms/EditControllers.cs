/*
 * Edit controllers that each build one WinForms control for a field and keep it in step with the
 * field's typed property. CreateEditControl builds the control and hooks its change event, so each
 * user edit is written back through Property.SetValue. UpdateEditControl reads Property.GetValue
 * and IsEditable and assigns to the control only where it differs. ControlSettings feeds the Shape
 * string of TypedControlSpec, and Equals and GetHashCode compare constructor settings. TakeOver
 * copies settings that may change from a controller built anew for the same field, while the
 * existing control is kept. UpdateEditControl and TakeOver use the control fields that
 * CreateEditControl sets, so that method must run first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility.Forms
{
    /// <summary>
    /// A text box (single or multi-line, optionally masked) bound to a string.
    /// </summary>
    public class TextBoxEditController : NormalEditController<string>
    {
        /// <summary>
        /// Number of text lines; any value above 1 makes the box multiline, scrollable, accepting
        /// Enter, taller and resizable.
        /// </summary>
        private readonly int lines;
        private readonly bool masked;
        /// <summary>
        /// Not readonly because TakeOver replaces it; 0 or less leaves the text box's own limit
        /// untouched.
        /// </summary>
        private int maxLength;
        private TextBox textBox;

        public TextBoxEditController(int lines = 1, bool masked = false, int maxLength = 0)
            : base(true)
        {
            this.lines = lines;
            this.masked = masked;
            this.maxLength = maxLength;
        }

        public override bool IsResizable
        {
            get { return lines > 1; }
        }

        protected override Control CreateEditControl()
        {
            textBox = new TextBox { Multiline = lines > 1 };
            if (lines > 1)
            {
                textBox.ScrollBars = ScrollBars.Vertical;
                textBox.AcceptsReturn = true;
                // Height fits the lines plus a margin: with a font height of 13 and 4 lines, 4 *
                // 13 + 8 = 60 pixels.
                textBox.Height = lines * textBox.Font.Height + 8;
            }
            if (masked)
            {
                textBox.UseSystemPasswordChar = true;
            }
            if (maxLength > 0)
            {
                textBox.MaxLength = maxLength;
            }
            // Every keystroke writes the whole text to the property.
            textBox.TextChanged += (s, e) => Property.SetValue(textBox.Text);
            return textBox;
        }

        protected override void UpdateEditControl()
        {
            // Null shows as empty. "\r\n" is first reduced to "\n", so each line break becomes
            // Environment.NewLine in a multiline box and a space in a single-line one: "a\r\nb"
            // shows as "a b".
            string text = (Property.GetValue() ?? "").Replace("\r\n", "\n").Replace("\n", lines > 1 ? Environment.NewLine : " ");
            if (textBox.Text != text)
            {
                textBox.Text = text;
            }
            textBox.ReadOnly = !Property.IsEditable;
        }

        internal override string ControlSettings
        {
            // The maximum length is not part of the settings, so a new maximum leaves the field's
            // Shape unchanged; TakeOver then applies it to the existing box.
            get { return lines + "," + masked; }
        }

        /// <summary>
        /// Takes the maximum length of the controller collected anew for the same field.
        /// </summary>
        internal override void TakeOver(NormalEditController<string> other)
        {
            // The other controller must be a TextBoxEditController, and textBox must already
            // exist, or the next line throws.
            maxLength = ((TextBoxEditController)other).maxLength;
            textBox.MaxLength = maxLength;
        }

        public override bool Equals(object obj)
        {
            var other = obj as TextBoxEditController;
            return other != null && other.lines == lines && other.masked == masked && other.maxLength == maxLength;
        }

        public override int GetHashCode()
        {
            // 397 and 31 spread lines and maxLength over the hash; all three fields are also
            // compared in Equals, so equal controllers give equal hashes.
            return (lines * 397) ^ masked.GetHashCode() ^ (maxLength * 31);
        }
    }

    /// <summary>
    /// A check box bound to a bool; the field's name is the check box's text.
    /// </summary>
    public class CheckBoxEditController : NormalEditController<bool>
    {
        private readonly string text;
        private CheckBox checkBox;

        /// <summary>
        /// false hides the field's separate label, because the text is shown on the check box
        /// itself.
        /// </summary>
        public CheckBoxEditController(string text)
            : base(false)
        {
            this.text = text;
        }

        protected override Control CreateEditControl()
        {
            // AutoSize is off, so long text is cut with an ellipsis at the width the form gives
            // the check box.
            checkBox = new CheckBox { Text = text, AutoSize = false, AutoEllipsis = true };
            checkBox.CheckedChanged += (s, e) => Property.SetValue(checkBox.Checked);
            return checkBox;
        }

        protected override void UpdateEditControl()
        {
            bool value = Property.GetValue();
            if (checkBox.Checked != value)
            {
                checkBox.Checked = value;
            }
            // Read-only shows as disabled, since a check box has no read-only state.
            checkBox.Enabled = Property.IsEditable;
        }

        public override bool Equals(object obj)
        {
            var other = obj as CheckBoxEditController;
            return other != null && other.text == text;
        }

        public override int GetHashCode()
        {
            // A null text hashes like an empty one; two null texts are also equal in Equals.
            return (text ?? "").GetHashCode();
        }
    }

    /// <summary>
    /// Base of the controllers that let the user pick one of a list of values.
    /// </summary>
    public abstract class ChoiceEditController<T> : NormalEditController<T>
    {
        protected ChoiceEditController(bool showLabel)
            : base(showLabel)
        {
        }

        /// <summary>
        /// Null until SetChoices is called; ChoiceValues gives an empty sequence instead.
        /// </summary>
        protected IEnumerable<T> Values { get; private set; }

        protected Func<T, string> Caption { get; private set; }

        internal IEnumerable<T> ChoiceValues
        {
            get { return Values ?? Enumerable.Empty<T>(); }
        }

        internal Func<T, string> ChoiceCaption
        {
            get { return Caption; }
        }

        internal void SetChoices(IEnumerable<T> values, Func<T, string> caption)
        {
            Values = values;
            // Without a caption function, values show by ToString and null shows as empty: 3 shows
            // as "3".
            Caption = caption ?? (v => v == null ? "" : v.ToString());
        }

        /// <summary>
        /// Takes the choices of the controller collected anew for the same field.
        /// </summary>
        internal override void TakeOver(NormalEditController<T> other)
        {
            var choices = (ChoiceEditController<T>)other;
            // Only the lists are replaced here; the control itself is not rebuilt.
            SetChoices(choices.ChoiceValues, choices.ChoiceCaption);
        }
    }

    /// <summary>
    /// A drop-down list of values, shown by their captions.
    /// </summary>
    public class ComboBoxEditController<T> : ChoiceEditController<T>
    {
        private ComboBox comboBox;
        /// <summary>
        /// The values whose captions are currently in the combo box, in the same order, so
        /// SelectedIndex maps straight back to a value.
        /// </summary>
        private List<T> shown = new List<T>();

        public ComboBoxEditController()
            : base(true)
        {
        }

        protected ComboBox ComboBox
        {
            get { return comboBox; }
        }

        protected override Control CreateEditControl()
        {
            comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            comboBox.SelectedIndexChanged += (s, e) =>
            {
                // Clearing the items or selecting nothing gives index -1, which must not write a
                // value.
                if (comboBox.SelectedIndex >= 0 && comboBox.SelectedIndex < shown.Count)
                {
                    Property.SetValue(shown[comboBox.SelectedIndex]);
                }
            };
            return comboBox;
        }

        protected override void UpdateEditControl()
        {
            List<T> values = (Values ?? Enumerable.Empty<T>()).ToList();
            // Items are rebuilt only when the choices differ by default equality, so an unchanged
            // list keeps the combo box as it is.
            if (!values.SequenceEqual(shown))
            {
                shown = values;
                comboBox.Items.Clear();
                comboBox.Items.AddRange(values.Select(v => (object)Caption(v)).ToArray());
            }
            // A value that is not among the choices gives -1, which clears the selection; the
            // guard above then ignores the resulting event.
            int index = shown.IndexOf(Property.GetValue());
            if (comboBox.SelectedIndex != index)
            {
                comboBox.SelectedIndex = index;
            }
            comboBox.Enabled = Property.IsEditable;
        }
    }

    /// <summary>
    /// A drop-down list with a button beside it (for instance to refresh the list).
    /// </summary>
    public class ComboBoxAndButtonEditController<T> : ComboBoxEditController<T>
    {
        private readonly string buttonCaption;
        private readonly Action buttonAction;

        public ComboBoxAndButtonEditController(string buttonCaption, Action buttonAction)
        {
            this.buttonCaption = buttonCaption;
            this.buttonAction = buttonAction;
        }

        protected override Control CreateEditControl()
        {
            // The base stores this combo box in its field, so its UpdateEditControl still works on
            // it inside the panel.
            Control combo = base.CreateEditControl();
            var button = new Button { Text = buttonCaption, Width = 75, Dock = DockStyle.Right };
            button.Click += (s, e) =>
            {
                buttonAction();
                // The action may change the value or the choices, so the base's value-changed
                // notification follows it.
                RaisePropertyValueChanged();
            };
            // Controls docked later take their edge first: the button goes to the far right, a
            // 6-pixel gap sits left of it, and the combo box fills the rest.
            var panel = new Panel { Height = Math.Max(combo.Height, 23) };
            combo.Dock = DockStyle.Fill;
            panel.Controls.Add(combo);
            panel.Controls.Add(new Panel { Width = 6, Dock = DockStyle.Right });
            panel.Controls.Add(button);
            return panel;
        }

        public override bool Equals(object obj)
        {
            var other = obj as ComboBoxAndButtonEditController<T>;
            // Only the caption is compared; the action is not.
            return other != null && other.buttonCaption == buttonCaption;
        }

        public override int GetHashCode()
        {
            return (buttonCaption ?? "").GetHashCode();
        }
    }

    /// <summary>
    /// One radio button per value, side by side or under each other; some values may be disabled.
    /// </summary>
    public class RadioButtonsEditController<T> : ChoiceEditController<T>
    {
        private readonly bool vertical;
        /// <summary>
        /// Values shown with a radio button that can never be selected.
        /// </summary>
        private readonly HashSet<T> disabled;
        private readonly List<RadioButton> buttons = new List<RadioButton>();
        /// <summary>
        /// Snapshot of the choices when the control was built, matching buttons by index.
        /// </summary>
        private List<T> values;

        public RadioButtonsEditController(bool vertical, IEnumerable<T> disabledValues)
            : base(true)
        {
            this.vertical = vertical;
            disabled = new HashSet<T>(disabledValues ?? Enumerable.Empty<T>());
        }

        protected override Control CreateEditControl()
        {
            // SetChoices must have run before the control is created, because ToList on a null
            // Values throws.
            values = Values.ToList();
            var panel = new FlowLayoutPanel
            {
                FlowDirection = vertical ? FlowDirection.TopDown : FlowDirection.LeftToRight,
                WrapContents = !vertical,
                AutoSize = false,
                Margin = Padding.Empty,
                Padding = Padding.Empty
            };
            foreach (T value in values)
            {
                var button = new RadioButton { Text = Caption(value), AutoSize = true, Margin = new Padding(0, 2, 12, 2) };
                T v = value;
                button.CheckedChanged += (s, e) =>
                {
                    // Unchecking the previously selected button also raises CheckedChanged; only
                    // the newly checked button writes its value.
                    if (button.Checked)
                    {
                        Property.SetValue(v);
                    }
                };
                buttons.Add(button);
                panel.Controls.Add(button);
            }
            // With no buttons a row is 20 pixels; otherwise it is the tallest button plus 4.
            int rowHeight = buttons.Count == 0 ? 20 : buttons.Max(b => b.PreferredSize.Height) + 4;
            // Three vertical buttons with a preferred height of 17 give rows of 21 and a panel of
            // 63 pixels; a horizontal panel is a single row high.
            panel.Height = vertical ? rowHeight * Math.Max(buttons.Count, 1) : rowHeight;
            return panel;
        }

        protected override void UpdateEditControl()
        {
            T current = Property.GetValue();
            for (int i = 0; i < buttons.Count; i++)
            {
                // The static Equals also handles null values.
                bool isCurrent = Equals(values[i], current);
                if (buttons[i].Checked != isCurrent)
                {
                    buttons[i].Checked = isCurrent;
                }
                // A disabled value stays disabled even when the field is editable.
                buttons[i].Enabled = Property.IsEditable && !disabled.Contains(values[i]);
            }
        }

        internal override string ControlSettings
        {
            // Lists every caption, with "-" after disabled ones: vertical buttons A and B, with B
            // disabled, give "True:A,B-". Different choices therefore give a different Shape.
            get { return vertical + ":" + string.Join(",", ChoiceValues.Select(v => Caption(v) + (disabled.Contains(v) ? "-" : ""))); }
        }

        public override bool Equals(object obj)
        {
            var other = obj as RadioButtonsEditController<T>;
            // Only the direction is compared; choices and disabled values count through
            // ControlSettings.
            return other != null && other.vertical == vertical;
        }

        public override int GetHashCode()
        {
            return vertical.GetHashCode();
        }
    }

    /// <summary>
    /// A numeric up-down bound to an int.
    /// </summary>
    public class NumericUpDownEditController : NormalEditController<int>
    {
        private readonly int minimum;
        private readonly int maximum;
        private readonly int increment;
        private NumericUpDown upDown;

        public NumericUpDownEditController(int minimum, int maximum, int increment)
            : base(true)
        {
            this.minimum = minimum;
            this.maximum = maximum;
            this.increment = increment;
        }

        protected override Control CreateEditControl()
        {
            upDown = new NumericUpDown { Minimum = minimum, Maximum = maximum, Increment = increment, Width = 100 };
            upDown.ValueChanged += (s, e) => Property.SetValue((int)upDown.Value);
            return upDown;
        }

        protected override void UpdateEditControl()
        {
            // Setting NumericUpDown.Value outside its range throws, so the model value is clamped
            // first: with a range of 0 to 10, a value of 15 shows as 10.
            decimal value = Math.Max(minimum, Math.Min(maximum, Property.GetValue()));
            if (upDown.Value != value)
            {
                upDown.Value = value;
            }
            upDown.Enabled = Property.IsEditable;
        }

        internal override string ControlSettings
        {
            get { return minimum + "," + maximum + "," + increment; }
        }
    }

    /// <summary>
    /// A text box with a button beside it; the button runs an action (for instance a file chooser or
    /// an editor) and the text box is read-only when asked.
    /// </summary>
    public class TextBoxAndButtonEditController : NormalEditController<string>
    {
        private readonly string buttonCaption;
        /// <summary>
        /// Not readonly, because TakeOver replaces it with the action of the newer controller.
        /// </summary>
        private Action buttonAction;
        /// <summary>
        /// Not readonly, because TakeOver replaces it with the newer controller's setting.
        /// </summary>
        private bool readOnly;
        private TextBox textBox;
        private Button button;

        public TextBoxAndButtonEditController(string buttonCaption, Action buttonAction, bool readOnly)
            : base(true)
        {
            this.buttonCaption = buttonCaption;
            this.buttonAction = buttonAction;
            this.readOnly = readOnly;
        }

        protected override Control CreateEditControl()
        {
            textBox = new TextBox { Dock = DockStyle.Fill };
            textBox.TextChanged += (s, e) => Property.SetValue(textBox.Text);
            button = new Button { Text = buttonCaption, Dock = DockStyle.Right };
            // As wide as its caption in the font it gets from the form.
            button.FontChanged += (s, e) => button.Width = FormsForm.ButtonWidth(button.Text, button.Font);
            button.Width = FormsForm.ButtonWidth(button.Text, button.Font);
            button.Click += (s, e) =>
            {
                buttonAction();
                RaisePropertyValueChanged();
            };
            var panel = new Panel { Height = Math.Max(textBox.PreferredHeight, 23) };
            panel.Controls.Add(textBox);
            panel.Controls.Add(new Panel { Width = 6, Dock = DockStyle.Right });
            panel.Controls.Add(button);
            return panel;
        }

        protected override void UpdateEditControl()
        {
            string text = Property.GetValue() ?? "";
            if (textBox.Text != text)
            {
                textBox.Text = text;
            }
            // The constructor's read-only flag overrides an editable property. ReadOnly keeps the
            // text selectable, whereas disabling would not.
            textBox.ReadOnly = readOnly || !Property.IsEditable;
        }

        internal override string ControlSettings
        {
            // Only the caption is in the settings; the action and the read-only flag reach an
            // existing control through TakeOver.
            get { return buttonCaption; }
        }

        /// <summary>
        /// Takes the action and read-only setting of the controller collected anew for the same field.
        /// </summary>
        internal override void TakeOver(NormalEditController<string> other)
        {
            var next = (TextBoxAndButtonEditController)other;
            // Later clicks run the newest action, since the Click handler reads this field each
            // time.
            buttonAction = next.buttonAction;
            readOnly = next.readOnly;
        }

        public override bool Equals(object obj)
        {
            var other = obj as TextBoxAndButtonEditController;
            // Includes readOnly, unlike ControlSettings.
            return other != null && other.buttonCaption == buttonCaption && other.readOnly == readOnly;
        }

        public override int GetHashCode()
        {
            return (buttonCaption ?? "").GetHashCode() ^ readOnly.GetHashCode();
        }
    }

    /// <summary>
    /// A directory path with a Browse button that opens a folder chooser showing the description.
    /// </summary>
    public class DirectoryPickerEditController : NormalEditController<string>
    {
        private readonly string description;
        private readonly string defaultDirectory;
        private readonly bool showNewFolderButton;
        private TextBox textBox;

        public DirectoryPickerEditController(string description, string defaultDirectory, bool showNewFolderButton)
            : base(true)
        {
            this.description = description;
            this.defaultDirectory = defaultDirectory;
            this.showNewFolderButton = showNewFolderButton;
        }

        protected override Control CreateEditControl()
        {
            textBox = new TextBox { Dock = DockStyle.Fill };
            textBox.TextChanged += (s, e) => Property.SetValue(textBox.Text);
            var button = new Button { Text = "Browse...", Width = 75, Dock = DockStyle.Right };
            button.Click += (s, e) =>
            {
                // The chooser starts at the current text, otherwise at the default directory,
                // otherwise at an empty path.
                using (var dialog = new FolderBrowserDialog { Description = description, ShowNewFolderButton = showNewFolderButton, SelectedPath = textBox.Text.Length > 0 ? textBox.Text : (defaultDirectory ?? "") })
                {
                    if (dialog.ShowDialog(textBox.FindForm()) == DialogResult.OK)
                    {
                        // Setting Text raises TextChanged, which writes the chosen path into the
                        // property.
                        textBox.Text = dialog.SelectedPath;
                    }
                }
            };
            var panel = new Panel { Height = Math.Max(textBox.PreferredHeight, 23) };
            panel.Controls.Add(textBox);
            panel.Controls.Add(new Panel { Width = 6, Dock = DockStyle.Right });
            panel.Controls.Add(button);
            return panel;
        }

        protected override void UpdateEditControl()
        {
            string text = Property.GetValue() ?? "";
            if (textBox.Text != text)
            {
                textBox.Text = text;
            }
            textBox.ReadOnly = !Property.IsEditable;
        }
    }

    /// <summary>
    /// Shows an image.
    /// </summary>
    public class ImageEditController : NormalEditController<Image>
    {
        private PictureBox pictureBox;

        public ImageEditController()
            : base(true)
        {
        }

        protected override Control CreateEditControl()
        {
            // Starts 20 pixels high until an image arrives.
            pictureBox = new PictureBox { SizeMode = PictureBoxSizeMode.CenterImage, Height = 20 };
            return pictureBox;
        }

        protected override void UpdateEditControl()
        {
            Image image = Property.GetValue();
            // Images are compared by reference.
            if (pictureBox.Image != image)
            {
                pictureBox.Image = image;
                if (image != null)
                {
                    // Grows to the image height plus 4, at least 20: a 32-pixel image gives 36. A
                    // null image leaves the height as it was.
                    pictureBox.Height = Math.Max(20, image.Height + 4);
                }
            }
        }
    }
}
