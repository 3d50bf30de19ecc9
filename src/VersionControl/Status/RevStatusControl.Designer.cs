namespace Zenranix.Modeler.VersionControl.Status
{
	partial class RevStatusControl
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RevStatusControl));
			this.colConflict = new Aga.Controls.Tree.TreeColumn();
			this.colElement = new Aga.Controls.Tree.TreeColumn();
			this.colDocument = new Aga.Controls.Tree.TreeColumn();
			this.colModule = new Aga.Controls.Tree.TreeColumn();
			this.nodeConflict = new Aga.Controls.Tree.NodeControls.NodeTextBox();
			this.nodeElement = new Aga.Controls.Tree.NodeControls.NodeTextBox();
			this.nodeDocument = new Aga.Controls.Tree.NodeControls.NodeTextBox();
			this.nodeModule = new Aga.Controls.Tree.NodeControls.NodeTextBox();
			this.projectStatusControl = new ProjectStatusControl();
			this.documentStatusControl = new DocumentStatusControl();
			this.objectStatusControl = new ObjectStatusControl();
			this.toolStrip = new Zenranix.Modeler.Utility.ToolStripEx();
			this.btnGoTo = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.btnTasks = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.btnUpdate = new System.Windows.Forms.ToolStripButton();
			this.btnCommit = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.btnHistory = new System.Windows.Forms.ToolStripButton();
			this.btnTheirChanges = new System.Windows.Forms.ToolStripButton();
			this.btnMyChanges = new System.Windows.Forms.ToolStripButton();
			this.btnConflicts = new System.Windows.Forms.ToolStripButton();
			this.lblShow = new System.Windows.Forms.ToolStripLabel();
			this.pnlBreadCrumbs = new System.Windows.Forms.FlowLayoutPanel();
			this.lblLocation = new System.Windows.Forms.Label();
			this.lnkProject = new System.Windows.Forms.LinkLabel();
			this.lblDocumentSeparator = new System.Windows.Forms.Label();
			this.lnkDocument = new System.Windows.Forms.LinkLabel();
			this.lblObjectSeparator = new System.Windows.Forms.Label();
			this.lblObject = new System.Windows.Forms.Label();
			this.pnlAllControls = new System.Windows.Forms.Panel();
			this.lblNoVersionControl = new System.Windows.Forms.Label();
			this.filterMenu = new Zenranix.Modeler.Utility.FilterMenuItem();
			this.toolStrip.SuspendLayout();
			this.pnlBreadCrumbs.SuspendLayout();
			this.pnlAllControls.SuspendLayout();
			this.SuspendLayout();
			// 
			// colConflict
			// 
			this.colConflict.Header = "Conflict";
			this.colConflict.SortOrder = System.Windows.Forms.SortOrder.None;
			this.colConflict.TooltipText = null;
			this.colConflict.Width = 350;
			// 
			// colElement
			// 
			this.colElement.Header = "Element";
			this.colElement.SortOrder = System.Windows.Forms.SortOrder.None;
			this.colElement.TooltipText = null;
			this.colElement.Width = 250;
			// 
			// colDocument
			// 
			this.colDocument.Header = "Document";
			this.colDocument.SortOrder = System.Windows.Forms.SortOrder.None;
			this.colDocument.TooltipText = null;
			this.colDocument.Width = 250;
			// 
			// colModule
			// 
			this.colModule.Header = "Module";
			this.colModule.SortOrder = System.Windows.Forms.SortOrder.None;
			this.colModule.TooltipText = null;
			this.colModule.Width = 150;
			// 
			// nodeConflict
			// 
			this.nodeConflict.DataPropertyName = "Conflict";
			this.nodeConflict.EditEnabled = false;
			this.nodeConflict.IncrementalSearchEnabled = true;
			this.nodeConflict.LeftMargin = 3;
			this.nodeConflict.ParentColumn = this.colConflict;
			// 
			// nodeElement
			// 
			this.nodeElement.DataPropertyName = "Element";
			this.nodeElement.EditEnabled = false;
			this.nodeElement.IncrementalSearchEnabled = true;
			this.nodeElement.LeftMargin = 3;
			this.nodeElement.ParentColumn = this.colElement;
			// 
			// nodeDocument
			// 
			this.nodeDocument.DataPropertyName = "Document";
			this.nodeDocument.EditEnabled = false;
			this.nodeDocument.IncrementalSearchEnabled = true;
			this.nodeDocument.LeftMargin = 3;
			this.nodeDocument.ParentColumn = this.colDocument;
			// 
			// nodeModule
			// 
			this.nodeModule.DataPropertyName = "Module";
			this.nodeModule.EditEnabled = false;
			this.nodeModule.IncrementalSearchEnabled = true;
			this.nodeModule.LeftMargin = 3;
			this.nodeModule.ParentColumn = this.colModule;
			// 
			// projectStatusControl
			// 
			this.projectStatusControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.projectStatusControl.Location = new System.Drawing.Point(0, 46);
			this.projectStatusControl.Name = "projectStatusControl";
			this.projectStatusControl.Size = new System.Drawing.Size(827, 294);
			this.projectStatusControl.TabIndex = 0;
			// 
			// documentStatusControl
			// 
			this.documentStatusControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.documentStatusControl.Location = new System.Drawing.Point(0, 46);
			this.documentStatusControl.Name = "documentStatusControl";
			this.documentStatusControl.Size = new System.Drawing.Size(827, 294);
			this.documentStatusControl.TabIndex = 3;
			this.documentStatusControl.Visible = false;
			// 
			// objectStatusControl
			// 
			this.objectStatusControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.objectStatusControl.Location = new System.Drawing.Point(0, 46);
			this.objectStatusControl.Name = "objectStatusControl";
			this.objectStatusControl.Size = new System.Drawing.Size(827, 294);
			this.objectStatusControl.TabIndex = 4;
			this.objectStatusControl.Visible = false;
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btnGoTo,
			this.toolStripSeparator2,
			this.btnTasks,
			this.toolStripSeparator3,
			this.btnUpdate,
			this.btnCommit,
			this.toolStripSeparator1,
			this.btnHistory,
			this.btnTheirChanges,
			this.btnMyChanges,
			this.btnConflicts,
			this.lblShow,
			this.filterMenu});
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new System.Drawing.Size(827, 25);
			this.toolStrip.TabIndex = 5;
			this.toolStrip.Text = "toolStrip1";
			// 
			// btnGoTo
			// 
			this.btnGoTo.Image = Zenranix.Modeler.Properties.Resources.form_jump;
			this.btnGoTo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnGoTo.Name = "btnGoTo";
			this.btnGoTo.Size = new System.Drawing.Size(56, 22);
			this.btnGoTo.Text = "Go to";
			this.btnGoTo.Click += new System.EventHandler(this.btnGoTo_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// btnTasks
			// 
			this.btnTasks.Image = Zenranix.Modeler.Properties.Resources.WebServiceOperation;
			this.btnTasks.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnTasks.Name = "btnTasks";
			this.btnTasks.Size = new System.Drawing.Size(65, 22);
			this.btnTasks.Text = "Tasks";
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// btnUpdate
			// 
			this.btnUpdate.Image = Zenranix.Modeler.Properties.Resources.RevUpdate;
			this.btnUpdate.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnUpdate.Name = "btnUpdate";
			this.btnUpdate.Size = new System.Drawing.Size(65, 22);
			this.btnUpdate.Text = "Update";
			this.btnUpdate.ToolTipText = "Retrieve the latest changes from the repository";
			this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
			// 
			// btnCommit
			// 
			this.btnCommit.Image = Zenranix.Modeler.Properties.Resources.RevCommit;
			this.btnCommit.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnCommit.Name = "btnCommit";
			this.btnCommit.Size = new System.Drawing.Size(71, 22);
			this.btnCommit.Text = "Commit";
			this.btnCommit.ToolTipText = "Send my changes to the repository";
			this.btnCommit.Click += new System.EventHandler(this.btnCommit_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// btnHistory
			// 
			this.btnHistory.Image = Zenranix.Modeler.Properties.Resources.RevHistory;
			this.btnHistory.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnHistory.Name = "btnHistory";
			this.btnHistory.Size = new System.Drawing.Size(65, 22);
			this.btnHistory.Text = "History";
			this.btnHistory.Click += new System.EventHandler(this.btnHistory_Click);
			// 
			// btnTheirChanges
			// 
			this.btnTheirChanges.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.btnTheirChanges.Image = Zenranix.Modeler.Properties.Resources.RevShowTheirs;
			this.btnTheirChanges.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnTheirChanges.Name = "btnTheirChanges";
			this.btnTheirChanges.Size = new System.Drawing.Size(101, 22);
			this.btnTheirChanges.Text = "Their changes";
			this.btnTheirChanges.Click += new System.EventHandler(this.btnMode_Click);
			// 
			// btnMyChanges
			// 
			this.btnMyChanges.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.btnMyChanges.Image = Zenranix.Modeler.Properties.Resources.RevShowMine;
			this.btnMyChanges.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnMyChanges.Name = "btnMyChanges";
			this.btnMyChanges.Size = new System.Drawing.Size(91, 22);
			this.btnMyChanges.Text = "My changes";
			this.btnMyChanges.Click += new System.EventHandler(this.btnMode_Click);
			// 
			// btnConflicts
			// 
			this.btnConflicts.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.btnConflicts.Checked = true;
			this.btnConflicts.CheckState = System.Windows.Forms.CheckState.Checked;
			this.btnConflicts.Image = Zenranix.Modeler.Properties.Resources.RevShowConflicts;
			this.btnConflicts.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnConflicts.Name = "btnConflicts";
			this.btnConflicts.Size = new System.Drawing.Size(74, 22);
			this.btnConflicts.Text = "Conflicts";
			this.btnConflicts.Click += new System.EventHandler(this.btnMode_Click);
			// 
			// lblShow
			// 
			this.lblShow.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.lblShow.Name = "lblShow";
			this.lblShow.Size = new System.Drawing.Size(36, 22);
			this.lblShow.Text = "Show";
			// 
			// pnlBreadCrumbs
			// 
			this.pnlBreadCrumbs.Controls.Add(this.lblLocation);
			this.pnlBreadCrumbs.Controls.Add(this.lnkProject);
			this.pnlBreadCrumbs.Controls.Add(this.lblDocumentSeparator);
			this.pnlBreadCrumbs.Controls.Add(this.lnkDocument);
			this.pnlBreadCrumbs.Controls.Add(this.lblObjectSeparator);
			this.pnlBreadCrumbs.Controls.Add(this.lblObject);
			this.pnlBreadCrumbs.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlBreadCrumbs.Location = new System.Drawing.Point(0, 25);
			this.pnlBreadCrumbs.Name = "pnlBreadCrumbs";
			this.pnlBreadCrumbs.Size = new System.Drawing.Size(827, 21);
			this.pnlBreadCrumbs.TabIndex = 7;
			// 
			// lblLocation
			// 
			this.lblLocation.AutoSize = true;
			this.lblLocation.Location = new System.Drawing.Point(3, 3);
			this.lblLocation.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.lblLocation.Name = "lblLocation";
			this.lblLocation.Size = new System.Drawing.Size(51, 13);
			this.lblLocation.TabIndex = 5;
			this.lblLocation.Text = "Location:";
			// 
			// lnkProject
			// 
			this.lnkProject.AutoSize = true;
			this.lnkProject.Location = new System.Drawing.Point(60, 3);
			this.lnkProject.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.lnkProject.Name = "lnkProject";
			this.lnkProject.Size = new System.Drawing.Size(40, 13);
			this.lnkProject.TabIndex = 0;
			this.lnkProject.TabStop = true;
			this.lnkProject.Text = "Project";
			this.lnkProject.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkProject_LinkClicked);
			// 
			// lblDocumentSeparator
			// 
			this.lblDocumentSeparator.AutoSize = true;
			this.lblDocumentSeparator.Location = new System.Drawing.Point(106, 3);
			this.lblDocumentSeparator.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.lblDocumentSeparator.Name = "lblDocumentSeparator";
			this.lblDocumentSeparator.Size = new System.Drawing.Size(13, 13);
			this.lblDocumentSeparator.TabIndex = 1;
			this.lblDocumentSeparator.Text = ">";
			// 
			// lnkDocument
			// 
			this.lnkDocument.AutoSize = true;
			this.lnkDocument.Location = new System.Drawing.Point(125, 3);
			this.lnkDocument.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.lnkDocument.Name = "lnkDocument";
			this.lnkDocument.Size = new System.Drawing.Size(56, 13);
			this.lnkDocument.TabIndex = 2;
			this.lnkDocument.TabStop = true;
			this.lnkDocument.Text = "Document";
			this.lnkDocument.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkDocument_LinkClicked);
			// 
			// lblObjectSeparator
			// 
			this.lblObjectSeparator.AutoSize = true;
			this.lblObjectSeparator.Location = new System.Drawing.Point(187, 3);
			this.lblObjectSeparator.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.lblObjectSeparator.Name = "lblObjectSeparator";
			this.lblObjectSeparator.Size = new System.Drawing.Size(13, 13);
			this.lblObjectSeparator.TabIndex = 3;
			this.lblObjectSeparator.Text = ">";
			// 
			// lblObject
			// 
			this.lblObject.AutoSize = true;
			this.lblObject.Location = new System.Drawing.Point(206, 3);
			this.lblObject.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.lblObject.Name = "lblObject";
			this.lblObject.Size = new System.Drawing.Size(38, 13);
			this.lblObject.TabIndex = 4;
			this.lblObject.Text = "Object";
			// 
			// pnlAllControls
			// 
			this.pnlAllControls.Controls.Add(this.projectStatusControl);
			this.pnlAllControls.Controls.Add(this.documentStatusControl);
			this.pnlAllControls.Controls.Add(this.objectStatusControl);
			this.pnlAllControls.Controls.Add(this.pnlBreadCrumbs);
			this.pnlAllControls.Controls.Add(this.toolStrip);
			this.pnlAllControls.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlAllControls.Location = new System.Drawing.Point(0, 0);
			this.pnlAllControls.Name = "pnlAllControls";
			this.pnlAllControls.Size = new System.Drawing.Size(827, 340);
			this.pnlAllControls.TabIndex = 8;
			// 
			// lblNoVersionControl
			// 
			this.lblNoVersionControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lblNoVersionControl.Location = new System.Drawing.Point(0, 20);
			this.lblNoVersionControl.Name = "lblNoVersionControl";
			this.lblNoVersionControl.Size = new System.Drawing.Size(827, 13);
			this.lblNoVersionControl.TabIndex = 8;
			this.lblNoVersionControl.Text = "This is not a Team Server project. Use menu 'Team > Upload to Team Server' to start using the Team Server.";
			this.lblNoVersionControl.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// filterMenu
			// 
			this.filterMenu.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.filterMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.filterMenu.Image = ((System.Drawing.Image)(resources.GetObject("filterMenu.Image")));
			this.filterMenu.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.filterMenu.Name = "filterMenu";
			this.filterMenu.Size = new System.Drawing.Size(49, 22);
			this.filterMenu.Text = "Show";
			// 
			// RevStatusControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblNoVersionControl);
			this.Controls.Add(this.pnlAllControls);
			this.Name = "RevStatusControl";
			this.Size = new System.Drawing.Size(827, 340);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.pnlBreadCrumbs.ResumeLayout(false);
			this.pnlBreadCrumbs.PerformLayout();
			this.pnlAllControls.ResumeLayout(false);
			this.pnlAllControls.PerformLayout();
			this.ResumeLayout(false);
		}

		private Aga.Controls.Tree.NodeControls.NodeTextBox nodeConflict;
		private Aga.Controls.Tree.NodeControls.NodeTextBox nodeElement;
		private Aga.Controls.Tree.NodeControls.NodeTextBox nodeDocument;
		private Aga.Controls.Tree.NodeControls.NodeTextBox nodeModule;
		private Aga.Controls.Tree.TreeColumn colConflict;
		private Aga.Controls.Tree.TreeColumn colElement;
		private Aga.Controls.Tree.TreeColumn colDocument;
		private Aga.Controls.Tree.TreeColumn colModule;
		private ProjectStatusControl projectStatusControl;
		private DocumentStatusControl documentStatusControl;
		private ObjectStatusControl objectStatusControl;
		private Zenranix.Modeler.Utility.ToolStripEx toolStrip;
		private System.Windows.Forms.ToolStripButton btnGoTo;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton btnUpdate;
		private System.Windows.Forms.ToolStripButton btnCommit;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton btnHistory;
		private System.Windows.Forms.ToolStripLabel lblShow;
		private System.Windows.Forms.ToolStripButton btnConflicts;
		private System.Windows.Forms.ToolStripButton btnMyChanges;
		private System.Windows.Forms.ToolStripButton btnTheirChanges;
		private System.Windows.Forms.FlowLayoutPanel pnlBreadCrumbs;
		private System.Windows.Forms.LinkLabel lnkProject;
		private System.Windows.Forms.Label lblDocumentSeparator;
		private System.Windows.Forms.LinkLabel lnkDocument;
		private System.Windows.Forms.Label lblObjectSeparator;
		private System.Windows.Forms.Label lblObject;
		private System.Windows.Forms.ToolStripDropDownButton btnTasks;
		private System.Windows.Forms.Label lblLocation;
		private System.Windows.Forms.Panel pnlAllControls;
		private System.Windows.Forms.Label lblNoVersionControl;
		public Zenranix.Modeler.Utility.FilterMenuItem filterMenu;
	}
}
