/*
 * Every message, question and warning goes through Show, which builds a MessageForm and returns
 * the caption of the button pressed. The enum variants pass through AskEnum, which turns enum
 * values into captions and maps the answer back. Each dialog body runs inside OnUI and is owned by
 * whatever Owner finds at that moment. File, WPF and form dialogs share the same marshalling and
 * owner rules, while the progress calls hand their work to ProgressUtil.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// The program's message boxes, questions, file choosers and progress runs. Init sets the main form,
    /// which owns the dialogs. A call from a worker thread (a progress step) is carried out on the main
    /// form's thread.
    /// </summary>
    public static class Dialogs
    {
        /// <summary>
        /// These captions are also the answers: Show returns the caption pressed, so callers
        /// compare with these strings, and MessageForm makes a NO button the cancel button.
        /// </summary>
        private const string OK = "OK";
        private const string YES = "Yes";
        private const string NO = "No";

        public static Form MainForm { get; private set; }

        public static void Init(Form mainForm)
        {
            // Until this is set, OnUI runs every dialog on the calling thread and Owner can only
            // use the active form.
            MainForm = mainForm;
        }

        public static void Info(string message)
        {
            Show(message, null, SystemIcons.Information, "Information", new[] { OK }, OK);
        }

        public static void Info(string message, string details)
        {
            Show(message, details, SystemIcons.Information, "Information", new[] { OK }, OK);
        }

        /// <summary>
        /// Shows the message with an extra button that runs the given action.
        /// </summary>
        public static void Info(string message, string buttonCaption, Action buttonAction)
        {
            // The extra button is listed first, so it sits leftmost, while OK stays the default;
            // Enter or closing the box therefore skips the action.
            if (Show(message, null, SystemIcons.Information, "Information", new[] { buttonCaption, OK }, OK) == buttonCaption)
            {
                buttonAction();
            }
        }

        public static void Warning(string message)
        {
            Show(message, null, SystemIcons.Warning, "Warning", new[] { OK }, OK);
        }

        public static void Error(string message)
        {
            Show(message, null, SystemIcons.Error, "Error", new[] { OK }, OK);
        }

        /// <summary>
        /// Shows the error with details (such as an exception's text) that the user can unfold.
        /// </summary>
        public static void Error(string message, string details)
        {
            Show(message, details, SystemIcons.Error, "Error", new[] { OK }, OK);
        }

        public static bool AskConfirmation(string message)
        {
            return Show(message, null, SystemIcons.Information, "Confirmation", new[] { OK, "Cancel" }, OK) == OK;
        }

        public static bool AskQuestion(string question)
        {
            return Show(question, null, SystemIcons.Question, "Question", new[] { YES, NO }, YES) == YES;
        }

        /// <summary>
        /// Returns the caption pressed; closing the box without a button returns defaultButton.
        /// </summary>
        public static string AskQuestion(string question, IEnumerable<string> buttons, string defaultButton)
        {
            return Show(question, null, SystemIcons.Question, "Question", buttons.ToArray(), defaultButton);
        }

        public static TEnum AskQuestion<TEnum>(string question, TEnum defaultButton)
        {
            // The buttons are the enum's values, and the answer maps back to a value through
            // AskEnum.
            return AskEnum(question, SystemIcons.Question, "Question", defaultButton);
        }

        public static bool AskInfo(string question)
        {
            return Show(question, null, SystemIcons.Information, "Information", new[] { YES, NO }, YES) == YES;
        }

        public static string AskInfo(string question, IEnumerable<string> buttons, string defaultButton)
        {
            return Show(question, null, SystemIcons.Information, "Information", buttons.ToArray(), defaultButton);
        }

        public static TEnum AskInfo<TEnum>(string question, TEnum defaultButton)
        {
            return AskEnum(question, SystemIcons.Information, "Information", defaultButton);
        }

        /// <summary>
        /// A warning with Yes and No (No is the default); true for Yes.
        /// </summary>
        public static bool AskWarning(string question)
        {
            // With No as the default, Enter and closing the box both answer No, so Yes needs an
            // explicit click.
            return Show(question, null, SystemIcons.Warning, "Warning", new[] { YES, NO }, NO) == YES;
        }

        /// <summary>
        /// Asks with the given buttons; closing the box answers cancelOption when given, else the default button.
        /// </summary>
        public static string AskWarning(string question, IEnumerable<string> buttons, string defaultButton = null, string cancelOption = null)
        {
            // cancelOption only counts when the box is closed without a button; Escape presses the
            // button MessageForm marks as cancel button.
            return Show(question, null, SystemIcons.Warning, "Warning", buttons.ToArray(), defaultButton, cancelOption);
        }

        public static TEnum AskWarning<TEnum>(string question, TEnum defaultButton)
        {
            return AskEnum(question, SystemIcons.Warning, "Warning", defaultButton);
        }

        public static TEnum AskError<TEnum>(string question, TEnum defaultButton)
        {
            return AskEnum(question, SystemIcons.Error, "Error", defaultButton);
        }

        /// <summary>
        /// The path chosen in a save dialog, or null when cancelled.
        /// </summary>
        public static string SaveFile(string title, string filter, string initialFileName)
        {
            return OnUI(() =>
            {
                // OverwritePrompt makes the dialog itself ask before an existing file is chosen.
                using (var dialog = new SaveFileDialog { Title = title, Filter = filter, OverwritePrompt = true })
                {
                    if (!string.IsNullOrEmpty(initialFileName))
                    {
                        // The initial path is split into name and folder, e.g. "reports\model.txt"
                        // gives FileName "model.txt" and InitialDirectory "reports"; with no
                        // folder part the dialog keeps its own start folder.
                        dialog.FileName = System.IO.Path.GetFileName(initialFileName);
                        string dir = System.IO.Path.GetDirectoryName(initialFileName);
                        if (!string.IsNullOrEmpty(dir))
                        {
                            dialog.InitialDirectory = dir;
                        }
                    }
                    return dialog.ShowDialog(Owner) == DialogResult.OK ? dialog.FileName : null;
                }
            });
        }

        /// <summary>
        /// The path chosen in an open dialog, or null when cancelled.
        /// </summary>
        public static string OpenFile(string title, string filter, string initialFileName = null)
        {
            return OnUI(() =>
            {
                using (var dialog = new OpenFileDialog { Title = title, Filter = filter, CheckFileExists = true })
                {
                    if (!string.IsNullOrEmpty(initialFileName))
                    {
                        // Unlike SaveFile, the whole path goes into FileName unsplit.
                        dialog.FileName = initialFileName;
                    }
                    return dialog.ShowDialog(Owner) == DialogResult.OK ? dialog.FileName : null;
                }
            });
        }

        /// <summary>
        /// Shows the form modally, owned by the active form (or the main form).
        /// </summary>
        public static DialogResult ShowDialogOnActiveForm(Form form)
        {
            // The form is only shown here, not disposed; the caller keeps it.
            return OnUI(() => form.ShowDialog(Owner));
        }

        /// <summary>
        /// Shows a WPF window modally over the main form.
        /// </summary>
        public static bool? ShowAsModalDialog(System.Windows.Window window)
        {
            return OnUI(() =>
            {
                if (MainForm != null && !MainForm.IsDisposed)
                {
                    // A WPF window cannot take a WinForms Form as owner, so the main form's window
                    // handle is set through WindowInteropHelper, which also lets CenterOwner
                    // center it over the main form.
                    new System.Windows.Interop.WindowInteropHelper(window).Owner = MainForm.Handle;
                    window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                }
                return window.ShowDialog();
            });
        }

        /// <summary>
        /// Runs the action with a progress dialog showing the message; a failure reaches the caller as a
        /// ProgressException.
        /// </summary>
        public static void ProgressDo(string message, Action action)
        {
            ProgressUtil.Do(message, action);
        }

        public static T ProgressDo<T>(string message, Func<T> func)
        {
            return ProgressUtil.Do(message, func);
        }

        /// <summary>
        /// Runs the action with a progress dialog; false when the action cancelled (or the user did).
        /// </summary>
        public static bool ProgressDo(bool reportsProgress, bool supportsCancellation, Action<IProgressInfo> action)
        {
            // The action becomes the single step of a one-step Process, so it runs through the
            // same ProgressUtil.Run path as multi-step work.
            var process = new Process("Progress", supportsCancellation);
            process.AddStep("Working...", true, action);
            return ProgressUtil.Run(process);
        }

        private static IWin32Window Owner
        {
            get
            {
                // The active form comes first so a box opened from another dialog stays over that
                // dialog; a hidden or disposed form cannot own a modal dialog.
                Form active = Form.ActiveForm;
                if (active != null && !active.IsDisposed && active.Visible)
                {
                    return active;
                }
                // Null means no owner; Show then centers the box on the screen.
                return MainForm != null && !MainForm.IsDisposed && MainForm.Visible ? MainForm : null;
            }
        }

        private static T OnUI<T>(Func<T> func)
        {
            // InvokeRequired is only meaningful once the handle exists; Invoke blocks the worker
            // until the dialog closes and hands back the result as object, hence the cast.
            if (MainForm != null && !MainForm.IsDisposed && MainForm.IsHandleCreated && MainForm.InvokeRequired)
            {
                return (T)MainForm.Invoke(func);
            }
            return func();
        }

        private static TEnum AskEnum<TEnum>(string question, Icon icon, string title, TEnum defaultButton)
        {
            // The order of Enum.GetValues is the button order, left to right.
            TEnum[] values = Enum.GetValues(typeof(TEnum)).Cast<TEnum>().ToArray();
            string[] captions = values.Select(v => EnumCaption(v)).ToArray();
            string answer = Show(question, null, icon, title, captions, EnumCaption(defaultButton));
            // The answer is found by position in captions; index < 0 only when the default has no
            // button, e.g. an undefined (TEnum)99 whose caption "99" no button has, and then the
            // default itself is returned.
            int index = Array.IndexOf(captions, answer);
            return index < 0 ? defaultButton : values[index];
        }

        /// <summary>
        /// A button caption for an enum value: its Description attribute, else its name.
        /// </summary>
        private static string EnumCaption<TEnum>(TEnum value)
        {
            // For a value with no field of its own (undefined or combined flags), ToString gives a
            // number or a list, GetField finds nothing and the caption is that text.
            FieldInfo field = typeof(TEnum).GetField(value.ToString());
            var description = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return description != null ? description.Description : value.ToString();
        }

        /// <summary>
        /// Shows the message box and returns the caption of the button pressed; closing the box answers the
        /// cancel option when there is one, else the default button.
        /// </summary>
        private static string Show(string message, string details, Icon icon, string title, string[] buttons, string defaultButton, string cancelOption = null)
        {
            return OnUI(() =>
            {
                using (var form = new MessageForm(message, details, icon, title, buttons, defaultButton))
                {
                    // Owner is read inside OnUI, so it is taken on the UI thread just before
                    // showing.
                    IWin32Window owner = Owner;
                    if (owner == null)
                    {
                        // Without an owner CenterParent has nothing to center on, so the screen is
                        // used instead.
                        form.StartPosition = FormStartPosition.CenterScreen;
                    }
                    form.ShowDialog(owner);
                    // Answer is null when the box is closed by its title bar or Alt+F4, so the
                    // fallbacks apply in that order.
                    return form.Answer ?? cancelOption ?? defaultButton;
                }
            });
        }

        private class MessageForm : Form
        {
            private readonly TextBox txtDetails;
            private readonly int collapsedHeight;

            public MessageForm(string message, string details, Icon icon, string title, string[] buttons, string defaultButton)
            {
                Text = title;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                StartPosition = FormStartPosition.CenterParent;
                MaximizeBox = false;
                MinimizeBox = false;
                ShowInTaskbar = false;
                Font = SystemFonts.MessageBoxFont;

                // Fixed layout: a 32 by 32 icon at 12,12 and the text starting at x 56, leaving 12
                // pixels between them.
                var picture = new PictureBox { Image = icon.ToBitmap(), Location = new Point(12, 12), Size = new Size(32, 32) };
                Controls.Add(picture);
                var label = new Label
                {
                    Text = message ?? "",
                    Location = new Point(56, 12)
                };
                Controls.Add(label);
                // The text is measured against a 420 pixel width, so a long message wraps and the
                // label grows in height.
                label.Size = label.GetPreferredSize(new Size(420, 0));

                // The button row sits 24 pixels below the taller of text and icon; a one-line
                // label of 15 gives y = 32 + 24 = 56.
                int y = Math.Max(label.Height, 32) + 24;
                int[] buttonWidths = buttons.Select(caption => Forms.FormsForm.ButtonWidth(caption, Font)).ToArray();
                // Width is the widest of: label plus 68 (56 left, 12 right); buttons plus 6 each
                // and an 18 margin, plus 91 for the Details button when there are details; and
                // 300. Two 75-wide buttons need 180, so 300 is used.
                int width = Math.Max(Math.Max(label.Width + 68, buttonWidths.Sum() + 6 * buttons.Length + 18 + (details != null ? 91 : 0)), 300);

                // Buttons are laid out right to left from 12 pixels inside the right edge, so the
                // first caption ends up leftmost; at width 300 with 75-wide buttons the last lands
                // at 213, the one before at 132.
                int x = width - 12;
                foreach (string caption in buttons.Reverse())
                {
                    var button = new Button { Text = caption };
                    // The reversed loop has no index, so the width is looked up by the caption's
                    // position in buttons.
                    button.Size = new Size(buttonWidths[Array.IndexOf(buttons, caption)], 23);
                    x -= button.Width;
                    button.Location = new Point(x, y);
                    x -= 6;
                    // Each handler keeps its own caption, so every button reports the caption it
                    // shows.
                    string answer = caption;
                    button.Click += (s, e) =>
                    {
                        Answer = answer;
                        // Setting DialogResult closes the modal form once Answer is set.
                        DialogResult = DialogResult.OK;
                    };
                    Controls.Add(button);
                    if (caption == defaultButton)
                    {
                        AcceptButton = button;
                        ActiveControl = button;
                    }
                    // Escape presses this button; with both a Cancel and a No, the reversed loop
                    // assigns the leftmost last, so it wins.
                    if (caption == "Cancel" || caption == NO || buttons.Length == 1)
                    {
                        CancelButton = button;
                    }
                }
                if (details != null)
                {
                    // The Details button takes the left end of the button row, the 91 pixels
                    // reserved in the width.
                    var btnDetails = new Button { Text = "Details >>", Location = new Point(12, y), Size = new Size(85, 23) };
                    btnDetails.Click += (s, e) => ToggleDetails(btnDetails);
                    Controls.Add(btnDetails);
                    // The text box starts hidden below the collapsed client area and only shows
                    // when toggled.
                    txtDetails = new TextBox
                    {
                        Multiline = true,
                        ReadOnly = true,
                        ScrollBars = ScrollBars.Both,
                        WordWrap = false,
                        Text = details,
                        Location = new Point(12, y + 31),
                        Size = new Size(width - 24, 160),
                        Visible = false
                    };
                    Controls.Add(txtDetails);
                }
                // Collapsed height is the button row plus the 23-pixel buttons and a 12-pixel
                // margin; with y = 56 it is 91.
                collapsedHeight = y + 35;
                ClientSize = new Size(width, collapsedHeight);
            }

            /// <summary>
            /// The caption of the button pressed; null when the box was closed otherwise.
            /// </summary>
            public string Answer { get; private set; }

            private void ToggleDetails(Button btnDetails)
            {
                txtDetails.Visible = !txtDetails.Visible;
                btnDetails.Text = txtDetails.Visible ? "Details <<" : "Details >>";
                // Expanding adds the box's 160 pixels plus 8, so with y = 56 the height goes from
                // 91 to 259 and back.
                ClientSize = new Size(ClientSize.Width, collapsedHeight + (txtDetails.Visible ? txtDetails.Height + 8 : 0));
            }
        }
    }
}
