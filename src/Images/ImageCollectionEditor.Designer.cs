namespace Zenranix.Modeler.Images {
	partial class ImageCollectionEditor {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.toolStrip1 = new Zenranix.Modeler.Utility.ToolStripEx();
			this.btnAdd = new System.Windows.Forms.ToolStripButton();
			this.btnDelete = new System.Windows.Forms.ToolStripButton();
			this.btnFindReferences = new System.Windows.Forms.ToolStripButton();
			this.btnMove = new System.Windows.Forms.ToolStripButton();
			this.lstImages = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btnAdd,
			this.btnDelete,
			this.btnFindReferences,
			this.btnMove});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStrip1.Size = new System.Drawing.Size(584, 25);
			this.toolStrip1.TabIndex = 0;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// btnAdd
			// 
			this.btnAdd.Image = Zenranix.Modeler.Properties.Resources.image_add;
			this.btnAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(46, 22);
			this.btnAdd.Text = "Add";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Enabled = false;
			this.btnDelete.Image = Zenranix.Modeler.Properties.Resources.image_delete;
			this.btnDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(58, 22);
			this.btnDelete.Text = "Delete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnFindReferences
			// 
			this.btnFindReferences.Enabled = false;
			this.btnFindReferences.Image = Zenranix.Modeler.Properties.Resources.FindAllReferences;
			this.btnFindReferences.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnFindReferences.Name = "btnFindReferences";
			this.btnFindReferences.Size = new System.Drawing.Size(115, 22);
			this.btnFindReferences.Text = "Find usages";
			this.btnFindReferences.Click += new System.EventHandler(this.btnFindReferences_Click);
			// 
			// btnMove
			// 
			this.btnMove.Enabled = false;
			this.btnMove.Image = Zenranix.Modeler.Properties.Resources.module;
			this.btnMove.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnMove.Name = "btnMove";
			this.btnMove.Size = new System.Drawing.Size(132, 22);
			this.btnMove.Text = "Move to other image collection";
			this.btnMove.Click += new System.EventHandler(this.btnMove_Click);
			// 
			// lstImages
			// 
			this.lstImages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader1,
			this.columnHeader2,
			this.columnHeader3});
			this.lstImages.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstImages.LabelEdit = true;
			this.lstImages.Location = new System.Drawing.Point(0, 25);
			this.lstImages.Name = "lstImages";
			this.lstImages.Size = new System.Drawing.Size(584, 336);
			this.lstImages.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.lstImages.TabIndex = 1;
			this.lstImages.UseCompatibleStateImageBehavior = false;
			this.lstImages.View = System.Windows.Forms.View.Details;
			this.lstImages.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lstImages_AfterLabelEdit);
			this.lstImages.SelectedIndexChanged += new System.EventHandler(this.lstImages_SelectedIndexChanged);
			this.lstImages.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstImages_KeyDown);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Name";
			this.columnHeader1.Width = 400;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Format";
			this.columnHeader2.Width = 64;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Size";
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "Image Files (*.gif;*.jpg;*.png)|*.gif;*.jpg;*.png|All Files (*.*)|*.*";
			this.openFileDialog.Multiselect = true;
			// 
			// ImageCollectionEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lstImages);
			this.Controls.Add(this.toolStrip1);
			this.Name = "ImageCollectionEditor";
			this.Size = new System.Drawing.Size(584, 361);
			this.Load += new System.EventHandler(this.ImageLibrary_Load);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private Zenranix.Modeler.Utility.ToolStripEx toolStrip1;
		private System.Windows.Forms.ListView lstImages;
		private System.Windows.Forms.ToolStripButton btnAdd;
		private System.Windows.Forms.ToolStripButton btnDelete;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ToolStripButton btnFindReferences;
		private System.Windows.Forms.ToolStripButton btnMove;
	}
}
