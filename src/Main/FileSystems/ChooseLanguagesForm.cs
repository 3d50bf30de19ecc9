using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Main.FileSystems
{
    /// <summary>
    /// Asks for the source and destination language of a batch translate, from the languages of
    /// the open project. The source starts at the project's default language and the destination
    /// at the first other language; both must differ to press OK.
    /// </summary>
    public class ChooseLanguagesForm : ModelerForm
    {
        private Label lblSource;
        private ComboBox cmbSource;
        private Label lblDestination;
        private ComboBox cmbDestination;
        private Button btnOK;
        private Button btnCancel;

        public ChooseLanguagesForm()
        {
            InitializeComponent();
            var settings = ModelerCore.Instance.Project.Settings;
            foreach (Language language in settings.Languages)
            {
                cmbSource.Items.Add(language);
                cmbDestination.Items.Add(language);
            }
            Language source = settings.Languages.FirstOrDefault(l => l.Code == settings.DefaultLanguageCode)
                ?? settings.Languages.FirstOrDefault();
            cmbSource.SelectedItem = source;
            cmbDestination.SelectedItem = settings.Languages.FirstOrDefault(l => l != source) ?? source;
        }

        public string SourceLanguageCode
        {
            get { return ((Language)cmbSource.SelectedItem).Code; }
        }

        public string DestinationLanguageCode
        {
            get { return ((Language)cmbDestination.SelectedItem).Code; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (cmbSource.SelectedItem == null || cmbDestination.SelectedItem == null)
            {
                Dialogs.Error("Please select a source and a destination language.");
                return;
            }
            if (cmbSource.SelectedItem == cmbDestination.SelectedItem)
            {
                Dialogs.Error("The source and destination language must be different.");
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.lblSource = new Label();
            this.cmbSource = new ComboBox();
            this.lblDestination = new Label();
            this.cmbDestination = new ComboBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblSource
            // 
            this.lblSource.AutoSize = true;
            this.lblSource.Location = new Point(10, 9);
            this.lblSource.Name = "lblSource";
            this.lblSource.Text = "Source language";
            // 
            // cmbSource
            // 
            this.cmbSource.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cmbSource.DisplayMember = "Description";
            this.cmbSource.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSource.Location = new Point(130, 6);
            this.cmbSource.Name = "cmbSource";
            this.cmbSource.Size = new Size(226, 21);
            this.cmbSource.TabIndex = 0;
            // 
            // lblDestination
            // 
            this.lblDestination.AutoSize = true;
            this.lblDestination.Location = new Point(10, 36);
            this.lblDestination.Name = "lblDestination";
            this.lblDestination.Text = "Destination language";
            // 
            // cmbDestination
            // 
            this.cmbDestination.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cmbDestination.DisplayMember = "Description";
            this.cmbDestination.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbDestination.Location = new Point(130, 33);
            this.cmbDestination.Name = "cmbDestination";
            this.cmbDestination.Size = new Size(226, 21);
            this.cmbDestination.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(200, 64);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(281, 64);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ChooseLanguagesForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(362, 93);
            this.Controls.Add(this.lblSource);
            this.Controls.Add(this.cmbSource);
            this.Controls.Add(this.lblDestination);
            this.Controls.Add(this.cmbDestination);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChooseLanguagesForm";
            this.Text = "Batch Translate";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
