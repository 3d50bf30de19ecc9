/*
 * Shows the documentation text of one selected object read-only in a dock panel and lets the user
 * edit it in a separate dialog. SetObject stores the selection, fills the text box and the dock
 * title, and sets whether Edit is enabled; closing a project clears the selection. Edit checks
 * that the object's module is editable, opens a string editor seeded with the shown text, and
 * writes the result back to the object on OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.DockControls
{
	public class DocumentationControl : ModelerDockControl
	{
		private IDocumentedObject selection;

		private System.ComponentModel.IContainer components;
		private TextBox txtComments;
		private ToolStripEx toolbar;
		private ToolStripButton btnEdit;

		public DocumentationControl()
		{
			InitializeComponent();
			selection = null;

			toolbar.Renderer = new ToolStripProfessionalRenderer(CustomProfessionalColors.Instance);
		}

		protected override void ProjectClosed(IProject project)
		{
			this.SetObject(null, false);
		}

		public void SetObject(IDocumentedObject obj, bool enableEdit)
		{
			selection = obj;
			if (selection != null)
			{
				// Whether editing is allowed comes from the caller rather than from the object
				// itself.
				btnEdit.Enabled = enableEdit;
				txtComments.Text = selection.Documentation;
				DockControlContainer.SetDockTitle(this, "Documentation for " + Description.TypeAndName(obj, true, true));
			}
			else
			{
				// With no selection, Edit is disabled and the text and title return to their
				// defaults.
				btnEdit.Enabled = false;
				txtComments.Text = "";
				DockControlContainer.SetDockTitle(this, "Documentation");
			}
		}

		private void btnEdit_Click(object sender, EventArgs e)
		{
			if (selection == null)
				return;
			IModule m = selection.GetModule();
			// An object without a module skips the editability check.
			if (m != null)
			{
				if (!ModuleUtil.CheckEditable(m))
					return;
			}

			using (StringEditorForm f = new StringEditorForm("Edit documentation", txtComments.Text))
			{
				// Cancelling the dialog leaves the object's documentation unchanged.
				if (f.ShowDialog() == DialogResult.OK)
				{
					selection.Documentation = f.Value;
				}
			}
		}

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
			this.txtComments = new TextBox();
			this.toolbar = new ToolStripEx();
			this.btnEdit = new ToolStripButton();
			this.toolbar.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtComments
			// 
			this.txtComments.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.txtComments.Location = new Point(0, 25);
			this.txtComments.Multiline = true;
			this.txtComments.Name = "txtComments";
			this.txtComments.ReadOnly = true;
			this.txtComments.ScrollBars = ScrollBars.Vertical;
			this.txtComments.Size = new Size(567, 231);
			this.txtComments.TabIndex = 0;
			// 
			// toolbar
			// 
			this.toolbar.GripStyle = ToolStripGripStyle.Hidden;
			this.toolbar.Items.AddRange(new ToolStripItem[] { this.btnEdit });
			this.toolbar.Location = new Point(0, 0);
			this.toolbar.Name = "toolbar";
			this.toolbar.Size = new Size(567, 25);
			this.toolbar.TabIndex = 9;
			this.toolbar.Text = "toolStrip1";
			// 
			// btnEdit
			// 
			this.btnEdit.Image = Resources.Edit;
			this.btnEdit.ImageTransparentColor = Color.Magenta;
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Size = new Size(45, 22);
			this.btnEdit.Text = "Edit";
			this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
			// 
			// DocumentationControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.toolbar);
			this.Controls.Add(this.txtComments);
			this.Name = "DocumentationControl";
			this.Size = new Size(567, 256);
			this.toolbar.ResumeLayout(false);
			this.toolbar.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
