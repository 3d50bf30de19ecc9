/*
 * Provides the dialog for editing a change list action: the list variable it changes, the
 * operation (Add, Remove, Clear or Replace) and the value expression. The constructor lists only
 * the list-typed scope variables and preselects the one named by the action, then FillForm loads
 * the operation and value. Picking a variable rebuilds the expression editor's language for that
 * variable's entity, and Generate fills the editor from a wizard. OK writes everything back to the
 * action as one undoable step, while Cancel leaves the action untouched.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.MicroFlows.Actions.List.ChangeListActions
{
	public class ChangeListActionForm : ModelerForm
	{
		/// <summary>
		/// The edited action; it is only written in btnOK_Click, inside the undo step.
		/// </summary>
		private readonly ChangeListAction action;

		private IContainer components;
		private GroupBox grpType;
		private RadioButton rbnRemove;
		private RadioButton rbnAdd;
		private RadioButton rbnSet;
		private GroupBox grpValue;
		private Button btnOK;
		private Button btnCancel;
		private TextEditorControl txtExpression;
		private Button btnGenerate;
		private GroupBox groupBox1;
		private ComboBox cmbInput;
		private Label label1;
		private RadioButton rbnClear;
		private Button btnHelp;
		private ToolTip toolTip1;

		public ChangeListActionForm(ChangeListAction listAction)
		{
			InitializeComponent();

			action = listAction;

			var context = listAction.GetMicroFlowExpressionContext();
			// This first language uses the action's context without an entity; it is replaced as
			// soon as a variable gets selected.
			txtExpression.SetLanguage(new MicroFlowExpressionLanguage(context));

			foreach (var variable in listAction.Container.ScopeVariables)
			{
				if (variable.DataType.Kind != Common.DataTypeKind.List) continue;

				cmbInput.Items.Add(variable);
				// Setting SelectedItem here raises cmbInput_SelectedIndexChanged, so the editor
				// language is switched to the matching variable's entity during construction.
				if (variable.Name == listAction.ChangeVariableName)
					cmbInput.SelectedItem = variable;
			}

			FillForm();
		}

		private void FillForm()
		{
			// If Type matches no case, the designer default leaves Add checked.
			switch (action.Type)
			{
				case ChangeListActionOperation.Set:
					rbnSet.Checked = true;
					break;
				case ChangeListActionOperation.Add:
					rbnAdd.Checked = true;
					break;
				case ChangeListActionOperation.Remove:
					rbnRemove.Checked = true;
					break;
				case ChangeListActionOperation.Clear:
					rbnClear.Checked = true;
					break;
			}

			txtExpression.Text = action.Value == null ? "" : action.Value.ToString();
			txtExpression.Focus();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// All four assignments form one undo step, so a single undo restores type, value and
			// variable together.
			UndoManager.Do(action.GetDocument(), "set change list action", delegate
			{
				// Clear is the fallback when none of the first three is checked.
				if (rbnSet.Checked)
					action.Type = ChangeListActionOperation.Set;
				else if (rbnAdd.Checked)
					action.Type = ChangeListActionOperation.Add;
				else if (rbnRemove.Checked)
					action.Type = ChangeListActionOperation.Remove;
				else
					action.Type = ChangeListActionOperation.Clear;

				// Clear stores an empty expression, discarding any text left in the disabled
				// editor.
				if (rbnClear.Checked)
					action.Value = MicroFlowExpression.FromString("");
				else
					action.Value = MicroFlowExpression.FromString(txtExpression.Text);

				// With no selection an empty variable name is stored.
				action.ChangeVariableName = (cmbInput.SelectedItem == null ? "" : (cmbInput.SelectedItem as Variable).Name);
			});

			DialogResult = DialogResult.OK;
			Close();
		}


		private void btnGenerate_Click(object sender, EventArgs e)
		{
			// With no selection DataType.Unknown is used, and any data type whose Entity is null
			// stops at the error below.
			var selectedItem = cmbInput.SelectedItem == null ? (Variable)null : cmbInput.SelectedItem as Variable;
			var dataType = selectedItem == null ? Common.DataType.Unknown : selectedItem.DataType;

			var vars = action.Container.ScopeVariables;
			var entity = dataType.Entity;
			if (entity == null)
			{
				Dialogs.Error("Selected variable refers to a deleted entity. Cannot generate expression.");
				return;
			}

			// The wizard is told not to allow associations, and its expression replaces the editor
			// text only when it closes with OK.
			using (var form = new ChangeListExpressionWizardForm(action, entity, vars, false))
			{
				if (form.ShowDialog() == DialogResult.OK)
					txtExpression.Text = form.Expression.ToString();
			}
		}

		private void cmbInput_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cmbInput.SelectedItem == null)
				return;

			var variable = (Variable)cmbInput.SelectedItem;
			txtExpression.SetLanguage(new MicroFlowExpressionLanguage(action.GetMicroFlowExpressionContext(variable.DataType.Entity)));
		}

		private void rbnClear_CheckedChanged(object sender, EventArgs e)
		{
			// Clear takes no value, so both expression editing and generation are turned off.
			txtExpression.Enabled = !rbnClear.Checked;
			btnGenerate.Enabled = !rbnClear.Checked;
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			OpenHelpPage();
		}

		protected override string GetHelpPageName()
		{
			return action.GetHelpPageName();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			grpType = new GroupBox();
			rbnClear = new RadioButton();
			rbnRemove = new RadioButton();
			rbnAdd = new RadioButton();
			rbnSet = new RadioButton();
			grpValue = new GroupBox();
			btnGenerate = new Button();
			txtExpression = new TextEditorControl();
			btnOK = new Button();
			btnCancel = new Button();
			groupBox1 = new GroupBox();
			cmbInput = new ComboBox();
			label1 = new Label();
			btnHelp = new Button();
			toolTip1 = new ToolTip(components);
			grpType.SuspendLayout();
			grpValue.SuspendLayout();
			groupBox1.SuspendLayout();
			SuspendLayout();
			// 
			// grpType
			// 
			grpType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			grpType.Controls.Add(rbnClear);
			grpType.Controls.Add(rbnRemove);
			grpType.Controls.Add(rbnAdd);
			grpType.Controls.Add(rbnSet);
			grpType.Location = new Point(372, 7);
			grpType.Name = "grpType";
			grpType.Size = new Size(261, 42);
			grpType.TabIndex = 1;
			grpType.TabStop = false;
			grpType.Text = "Type";
			// 
			// rbnClear
			// 
			rbnClear.AutoSize = true;
			rbnClear.Location = new Point(136, 19);
			rbnClear.Name = "rbnClear";
			rbnClear.Size = new Size(49, 17);
			rbnClear.TabIndex = 2;
			rbnClear.Text = "Clear";
			rbnClear.UseVisualStyleBackColor = true;
			rbnClear.CheckedChanged += new EventHandler(rbnClear_CheckedChanged);
			// 
			// rbnRemove
			// 
			rbnRemove.AutoSize = true;
			rbnRemove.Location = new Point(65, 19);
			rbnRemove.Name = "rbnRemove";
			rbnRemove.Size = new Size(65, 17);
			rbnRemove.TabIndex = 1;
			rbnRemove.Text = "Remove";
			rbnRemove.UseVisualStyleBackColor = true;
			// 
			// rbnAdd
			// 
			rbnAdd.AutoSize = true;
			rbnAdd.Checked = true;
			rbnAdd.Location = new Point(15, 19);
			rbnAdd.Name = "rbnAdd";
			rbnAdd.Size = new Size(44, 17);
			rbnAdd.TabIndex = 0;
			rbnAdd.TabStop = true;
			rbnAdd.Text = "Add";
			rbnAdd.UseVisualStyleBackColor = true;
			// 
			// rbnSet
			// 
			rbnSet.AutoSize = true;
			rbnSet.Location = new Point(191, 19);
			rbnSet.Name = "rbnSet";
			rbnSet.Size = new Size(65, 17);
			rbnSet.TabIndex = 3;
			rbnSet.Text = "Replace";
			rbnSet.UseVisualStyleBackColor = true;
			// 
			// grpValue
			// 
			grpValue.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			grpValue.Controls.Add(btnGenerate);
			grpValue.Controls.Add(txtExpression);
			grpValue.Location = new Point(6, 55);
			grpValue.Name = "grpValue";
			grpValue.Size = new Size(627, 272);
			grpValue.TabIndex = 2;
			grpValue.TabStop = false;
			grpValue.Text = "Value";
			// 
			// btnGenerate
			// 
			btnGenerate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnGenerate.Location = new Point(558, 11);
			btnGenerate.Name = "btnGenerate";
			btnGenerate.Size = new Size(63, 23);
			btnGenerate.TabIndex = 0;
			btnGenerate.Text = "Generate";
			btnGenerate.UseVisualStyleBackColor = true;
			btnGenerate.Click += new EventHandler(btnGenerate_Click);
			// 
			// txtExpression
			// 
			txtExpression.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			txtExpression.BackColor = SystemColors.Control;
			txtExpression.Location = new Point(6, 36);
			txtExpression.Name = "txtExpression";
			txtExpression.Size = new Size(615, 230);
			txtExpression.TabIndex = 1;
			// 
			// btnOK
			// 
			btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOK.Location = new Point(477, 333);
			btnOK.Name = "btnOK";
			btnOK.Size = new Size(75, 23);
			btnOK.TabIndex = 3;
			btnOK.Text = "OK";
			btnOK.UseVisualStyleBackColor = true;
			btnOK.Click += new EventHandler(btnOK_Click);
			// 
			// btnCancel
			// 
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(558, 333);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new Size(75, 23);
			btnCancel.TabIndex = 4;
			btnCancel.Text = "Cancel";
			btnCancel.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			groupBox1.Controls.Add(cmbInput);
			groupBox1.Controls.Add(label1);
			groupBox1.Location = new Point(6, 7);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new Size(360, 42);
			groupBox1.TabIndex = 0;
			groupBox1.TabStop = false;
			groupBox1.Text = "List";
			// 
			// cmbInput
			// 
			cmbInput.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			cmbInput.DisplayMember = "Name";
			cmbInput.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbInput.FormattingEnabled = true;
			cmbInput.Location = new Point(106, 15);
			cmbInput.Name = "cmbInput";
			cmbInput.Size = new Size(248, 21);
			cmbInput.TabIndex = 1;
			cmbInput.SelectedIndexChanged += new EventHandler(cmbInput_SelectedIndexChanged);
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new Point(24, 19);
			label1.Name = "label1";
			label1.Size = new Size(74, 13);
			label1.TabIndex = 0;
			label1.Text = "Variable name";
			// 
			// btnHelp
			// 
			btnHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			btnHelp.Image = Zenranix.Modeler.Properties.Resources.help;
			btnHelp.ImageAlign = ContentAlignment.BottomCenter;
			btnHelp.Location = new Point(6, 333);
			btnHelp.Name = "btnHelp";
			btnHelp.Size = new Size(26, 23);
			btnHelp.TabIndex = 6;
			btnHelp.TextAlign = ContentAlignment.TopCenter;
			toolTip1.SetToolTip(btnHelp, "Help");
			btnHelp.UseVisualStyleBackColor = true;
			btnHelp.Click += new EventHandler(btnHelp_Click);
			// 
			// ChangeListActionForm
			// 
			AcceptButton = btnOK;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = btnCancel;
			ClientSize = new Size(639, 362);
			Controls.Add(btnHelp);
			Controls.Add(groupBox1);
			Controls.Add(btnCancel);
			Controls.Add(btnOK);
			Controls.Add(grpValue);
			Controls.Add(grpType);
			MinimumSize = new Size(396, 309);
			Name = "ChangeListActionForm";
			Text = "Change List";
			grpType.ResumeLayout(false);
			grpType.PerformLayout();
			grpValue.ResumeLayout(false);
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			ResumeLayout(false);
		}
	}
}
