/*
 * Edits the RegEx text of one RegularExpression in a monospace, multi-line box. The constructor
 * copies the stored pattern in, with null shown as empty. BeforeOK copies the box back, and Shown
 * focuses and selects the text so that typing replaces the whole pattern.
 */
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Common;

namespace Zenranix.Modeler.RegularExpressions
{
    /// <summary>
    /// The modal editor of a regular expression: the pattern in a multi-line text box (it may be
    /// spread over lines; searches show it compacted). The pattern is written to the document on OK;
    /// a module that is not editable shows it read-only.
    /// </summary>
    public class RegularExpressionEditor : ModalEditorControl
    {
        private readonly RegularExpression regularExpression;

        private Label lblExpression;
        private TextBox txtExpression;

        public RegularExpressionEditor(RegularExpression regularExpression)
            : base(regularExpression)
        {
            InitializeComponent();
            this.regularExpression = regularExpression;
            txtExpression.Text = regularExpression.RegEx ?? "";
            txtExpression.ReadOnly = !Editable;
        }

        public override bool BeforeOK()
        {
            // No text is rejected here, not even an empty or invalid pattern.
            regularExpression.RegEx = txtExpression.Text;
            return true;
        }

        internal override void Shown()
        {
            txtExpression.Focus();
            txtExpression.SelectAll();
        }

        private void InitializeComponent()
        {
            this.lblExpression = new Label();
            this.txtExpression = new TextBox();
            this.SuspendLayout();
            // 
            // lblExpression
            // 
            this.lblExpression.AutoSize = true;
            this.lblExpression.Location = new Point(6, 9);
            this.lblExpression.Name = "lblExpression";
            this.lblExpression.Text = "Regular expression";
            // 
            // txtExpression
            // 
            this.txtExpression.AcceptsReturn = true;
            this.txtExpression.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtExpression.Font = new Font(FontFamily.GenericMonospace, 9F);
            this.txtExpression.Location = new Point(6, 28);
            this.txtExpression.Multiline = true;
            this.txtExpression.Name = "txtExpression";
            this.txtExpression.ScrollBars = ScrollBars.Vertical;
            this.txtExpression.Size = new Size(478, 150);
            this.txtExpression.TabIndex = 0;
            // 
            // RegularExpressionEditor
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblExpression);
            this.Controls.Add(this.txtExpression);
            this.Name = "RegularExpressionEditor";
            this.Size = new Size(490, 184);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
