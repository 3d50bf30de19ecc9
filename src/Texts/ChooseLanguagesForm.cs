/*
 * Builds a fixed-size modal dialog with two drop-down lists over the open project's languages and
 * preselects a source and a destination. On OK it checks that both are chosen and differ, then
 * closes with DialogResult.OK. After that, the caller reads the two chosen language codes through
 * the properties.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Texts
{
    /// <summary>
    /// Asks for the two languages of a batch translation: the one translated from and the one
    /// translated to, among the project's languages. They must differ.
    /// </summary>
    public class ChooseLanguagesForm : ModelerForm
    {
        private readonly ComboBox cmbSource;
        private readonly ComboBox cmbDestination;

        public ChooseLanguagesForm()
        {
            Text = "Batch Translate";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 110);

            // Both lists get the same Language objects, so the source picked below is also an item
            // of the destination list.
            var languages = ModelerGui.Instance.Project.Settings.Languages.ToList();
            cmbSource = CreateComboBox(languages, 12);
            cmbDestination = CreateComboBox(languages, 42);
            // The default language is the usual source; the destination starts at another one.
            var source = languages.FirstOrDefault(l => l.IsDefault) ?? languages.FirstOrDefault();
            cmbSource.SelectedItem = source;
            // With one language, both lists start at it, which the OK check then rejects; with no
            // languages, both lists stay empty.
            cmbDestination.SelectedItem = languages.FirstOrDefault(l => l != source) ?? source;

            Controls.Add(new Label { Text = "Source language", Location = new Point(12, 15), AutoSize = true });
            Controls.Add(new Label { Text = "Destination language", Location = new Point(12, 45), AutoSize = true });
            Controls.Add(cmbSource);
            Controls.Add(cmbDestination);

            var btnOK = new Button { Text = "OK", Location = new Point(192, 76), Size = new Size(75, 23) };
            btnOK.Click += btnOK_Click;
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 76), Size = new Size(75, 23) };
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Fails when nothing is selected, so read it only after the dialog closed with OK, when
        /// btnOK_Click has checked both lists.
        /// </summary>
        public string SourceLanguageCode
        {
            get { return ((Language)cmbSource.SelectedItem).Code; }
        }

        public string DestinationLanguageCode
        {
            get { return ((Language)cmbDestination.SelectedItem).Code; }
        }

        private static ComboBox CreateComboBox(System.Collections.Generic.List<Language> languages, int top)
        {
            // DropDownList lets the user pick only a listed language, not type text, and each item
            // shows its Description.
            var comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(140, top), Size = new Size(208, 21), DisplayMember = "Description" };
            comboBox.Items.AddRange(languages.Cast<object>().ToArray());
            return comboBox;
        }

        /// <summary>
        /// The OK button has no DialogResult of its own, so each failed check leaves the dialog
        /// open for another choice.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (cmbSource.SelectedItem == null || cmbDestination.SelectedItem == null)
            {
                Dialogs.Error("Please select both languages.");
                return;
            }
            // The two languages are compared by their codes.
            if (SourceLanguageCode == DestinationLanguageCode)
            {
                Dialogs.Error("The source and destination languages must be different.");
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
