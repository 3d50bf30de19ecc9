/*
 * Hosts a ModalEditorControl in a modal dialog. The constructor sizes the form to the control's
 * width and preferred height, centres it on the main form's screen, and only then docks the
 * control in the panel. The form follows the control's PreferredHeightChanged event to resize
 * itself, and calls the control's Shown and FocusElement once the dialog appears. On OK it asks
 * BeforeOK, then either passes the document's undo manager to an open global transaction or saves
 * the document. For a non-editable control, OK is hidden and Cancel reads Close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
	public sealed partial class ModalEditorForm : ModelerForm
	{
		private readonly ModalEditorControl editorControl;
	    private readonly object focusObject;

		private System.ComponentModel.IContainer components;
		private Panel pnlEditorControl;
		private ToolTip tooltip;
		private Button btnOK;
		private Button btnCancel;
		private Button btnHelp;

		public ModalEditorForm(ModalEditorControl editorControl, object focusObject)
		{
			this.editorControl = editorControl;
		    this.focusObject = focusObject;

            InitializeComponent();
            if (!editorControl.Editable)
            {
                btnOK.Visible = false;
                btnCancel.Text = "Close";
            }
            Text = editorControl.FormTitle;
            InitIcon();

			editorControl.TabIndex = 0;
			editorControl.TabStop = true;
			editorControl.Dock = DockStyle.Fill;
			editorControl.PreferredHeightChanged += editorControl_PreferredHeightChanged;

			// Grows the form by the gap between the control's width and the panel's, so the
			// control keeps its designed width. For example, a 590-wide control in a 338-wide
			// panel adds 252.
			int widthOffset = editorControl.Width - pnlEditorControl.Width;
			Width = Size.Width + widthOffset;
			ReheightForm();
            // Runs after ReheightForm, so the centring uses the adjusted height.
            SetLocation(editorControl.MaxFormHeight);

			pnlEditorControl.Controls.Add(editorControl);
		}
        
		private void SetLocation(int maxHeight)
		{
		    // Centres on the larger of the current height and the control's MaxFormHeight, leaving
		    // room for a form that may grow to that height. With MaxFormHeight 0, the current
		    // height is used.
		    var height = Math.Max(Height, maxHeight);
            Screen s = Screen.FromControl(Dialogs.MainForm);
		    Location = new Point(s.Bounds.Left + (s.Bounds.Width - Width) / 2, s.Bounds.Top + (s.Bounds.Height - height) / 2);
		}

		private void editorControl_PreferredHeightChanged()
		{
			ReheightForm();
		}

		private void ReheightForm()
		{
			// The gap between what the control wants and what the panel gives is applied to the
			// whole form. For example, a preferred height of 448 in a 293-high panel makes the
			// form 155 taller.
			var heightChange = editorControl.PreferredHeight - pnlEditorControl.Height;
			var newFormHeight = Height + heightChange;

			if (editorControl.AllowVerticalResize)
			{
				if (Height != newFormHeight)
				{
					Height = newFormHeight;
				}
			}
			else
			{
				// For a control that must not resize vertically, the height is pinned by setting
				// the minimum and maximum to the same value. The width stays free between 400 and
				// 2048.
				var size = MinimumSize;
				if (size.Height != newFormHeight)
				{
					MinimumSize = new Size(400, newFormHeight);
				}
				if (MaximumSize.Height != newFormHeight)
				{
					MaximumSize = new Size(2048, newFormHeight);
				}
			}
		}

		private void InitIcon()
		{
			var img = ImageRegistry.Get(editorControl.Document);
			// Only a Bitmap can be turned into an icon here; for any other image the default icon
			// and ShowIcon setting stay as they are.
			if (img is Bitmap)
			{
				Icon = Icon.FromHandle(((Bitmap) img).GetHicon());
				ShowIcon = true;
			}
		}

		#region Event Handlers

		private void EditorForm_Shown(object sender, EventArgs e)
		{
			editorControl.Shown();
            if (focusObject != null)
            {
                editorControl.FocusElement(focusObject);    
            }
		}

        private void btnOK_Click(object sender, EventArgs e)
		{
			// If OK is triggered on a non-editable control, it behaves as Cancel and closes
			// without saving.
			if (!editorControl.Editable)
			{
				btnCancel.PerformClick();
				return;
			}

			// A false result from BeforeOK keeps the dialog open with the edits intact.
			if (!editorControl.BeforeOK())
				return;

			// Inside a global transaction, the change is reported through the document's undo
			// manager instead of being saved now.
			if (GlobalTransactionManager.InTransaction)
			{
				ModelerCore.GlobalTransactionManager.HandleChange(editorControl.Document.UndoManager);
			}
			else
			{
				editorControl.Save();
			}

			DialogResult = DialogResult.OK;
			Close();
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			OpenHelpPage();
		}

		protected override string GetHelpPageName()
		{
		    return editorControl.Document.GetHelpPageName();
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.pnlEditorControl = new Panel();
			this.tooltip = new ToolTip(this.components);
			this.btnHelp = new Button();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnOK.Location = new Point(176, 299);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(257, 299);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// pnlEditorControl
			// 
			this.pnlEditorControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.pnlEditorControl.Location = new Point(0, 0);
			this.pnlEditorControl.Name = "pnlEditorControl";
			this.pnlEditorControl.Size = new Size(338, 293);
			this.pnlEditorControl.TabIndex = 0;
			// 
			// btnHelp
			// 
			this.btnHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.btnHelp.Image = Resources.help;
			this.btnHelp.ImageAlign = ContentAlignment.BottomCenter;
			this.btnHelp.Location = new Point(6, 299);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new Size(26, 23);
			this.btnHelp.TabIndex = 3;
			this.btnHelp.TextAlign = ContentAlignment.TopCenter;
			this.tooltip.SetToolTip(this.btnHelp, "Help (F1)");
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
			// 
			// ModalEditorForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(338, 328);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.pnlEditorControl);
			this.MaximizeBox = true;
			this.Name = "ModalEditorForm";
			this.StartPosition = FormStartPosition.Manual;
			this.Text = "EditorForm";
			this.Shown += new EventHandler(this.EditorForm_Shown);
			this.ResumeLayout(false);
		}
    }
}
