using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Settings
{
    /// <summary>
    /// Lets the user pick one of the predefined languages to add to the project settings (Languages tab of
    /// ProjectSettingsForm). OK is only enabled while a language is selected.
    /// </summary>
    internal class AddLanguageForm : ModelerForm
    {
        private readonly ListBox languageList;
        private readonly Button okButton;

        public AddLanguageForm()
        {
            Text = "Add Language";
            Width = 360;
            Height = 420;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            languageList = new ListBox
            {
                Left = 12,
                Top = 12,
                Width = ClientSize.Width - 24,
                Height = ClientSize.Height - 60,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                DisplayMember = "Description"
            };
            languageList.Items.AddRange(Language.PredefinedLanguages.OrderBy(l => l.Description).Cast<object>().ToArray());
            languageList.SelectedIndexChanged += (s, e) => okButton.Enabled = languageList.SelectedItem != null;
            languageList.DoubleClick += (s, e) => { if (languageList.SelectedItem != null) DialogResult = DialogResult.OK; };

            okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Enabled = false, Width = 75 };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Width = 75 };
            cancelButton.Left = ClientSize.Width - 12 - cancelButton.Width;
            okButton.Left = cancelButton.Left - 6 - okButton.Width;
            okButton.Top = cancelButton.Top = ClientSize.Height - 12 - okButton.Height;
            okButton.Anchor = cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            Controls.Add(languageList);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// A new language object for the selected catalogue entry, owned by the given settings. Null when nothing
        /// is selected.
        /// </summary>
        public Language GetSelectedLanguage(IProjectSettings settings)
        {
            var selected = (Language) languageList.SelectedItem;
            return selected == null ? null : new Language(settings, selected.Code, selected.Description);
        }
    }
}
