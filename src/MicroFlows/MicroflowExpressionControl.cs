using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenranix.Modeler.MicroFlows.Expressions;

namespace Zenranix.Modeler.MicroFlows
{
    public class MicroflowExpressionControl : UserControl
    {
        /// <summary>
        /// Used both for the editor's language and for the variables offered in the wizard.
        /// </summary>
        private readonly MicroFlowExpressionContext microFlowExpressionContext;
        private readonly ExpressionWizardConfig expressionWizardConfig;
        private System.ComponentModel.IContainer components;
        private Zenranix.Modeler.Utility.TextEditor.TextEditorControl textEditorControl;
        private System.Windows.Forms.Button generateButton;

        public event Action<string> TextChangedEvent;

        public MicroflowExpressionControl(MicroFlowExpressionContext microFlowExpressionContext, ExpressionWizardConfig expressionWizardConfig)
        {
            InitializeComponent();
            this.microFlowExpressionContext = microFlowExpressionContext;
            this.expressionWizardConfig = expressionWizardConfig;
            
            textEditorControl.SetLanguage(new MicroFlowExpressionLanguage(microFlowExpressionContext));
            textEditorControl.TextChangedEvent += ExpressionTextChanged;
        }

        public MicroFlowExpression MicroFlowExpression
        {
            // The text is parsed again on every read; no parsed expression is cached.
            get { return MicroFlowExpression.FromString(textEditorControl.Text); }
            set { textEditorControl.Text = value.ToString(); }
        }

        public void ExpressionTextChanged(string text)
        {
            // Forwarded only when someone has subscribed.
            if (TextChangedEvent != null) 
                TextChangedEvent(text);
        }

        private void generateButton_Click(object sender, EventArgs e)
        {
            // The wizard receives a copy of the context's variables. It is disposed when closed,
            // and only OK replaces the whole editor text.
            using (var expressionWizardForm = new ExpressionWizardForm(microFlowExpressionContext, new List<Variable>(microFlowExpressionContext.GetVariables()), expressionWizardConfig))
            {
                if (expressionWizardForm.ShowDialog() == DialogResult.OK)
                {
                    textEditorControl.Text = expressionWizardForm.Expression.ToString();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the editor sits 27 pixels below the top and stretches with the control,
        /// while the wizard button stays at the top right.
        /// </summary>
        private void InitializeComponent()
        {
            this.textEditorControl = new Zenranix.Modeler.Utility.TextEditor.TextEditorControl();
            this.generateButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textEditorControl
            // 
            this.textEditorControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textEditorControl.BackColor = System.Drawing.SystemColors.Control;
            this.textEditorControl.Location = new System.Drawing.Point(0, 27);
            this.textEditorControl.Name = "textEditorControl";
            this.textEditorControl.Size = new System.Drawing.Size(562, 165);
            this.textEditorControl.TabIndex = 0;
            // 
            // generateButton
            // 
            this.generateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.generateButton.Location = new System.Drawing.Point(438, 0);
            this.generateButton.Name = "generateButton";
            this.generateButton.Size = new System.Drawing.Size(123, 21);
            this.generateButton.TabIndex = 1;
            this.generateButton.Text = "Expression wizard...";
            this.generateButton.UseVisualStyleBackColor = true;
            this.generateButton.Click += new System.EventHandler(this.generateButton_Click);
            // 
            // MicroflowExpressionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.generateButton);
            this.Controls.Add(this.textEditorControl);
            this.Name = "MicroflowExpressionControl";
            this.Size = new System.Drawing.Size(562, 192);
            this.ResumeLayout(false);

        }
    }
}
