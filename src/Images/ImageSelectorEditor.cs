/*
 * The constructor turns the project's image-collection document nodes into a TreeView, dropping
 * branches without images, and remembers the node of the initial image so it can be selected and
 * scrolled into view. Each tree node's Tag holds its model object, and Selection reads the tag of
 * the selected node, so only image nodes count as a selection. UpdateSelection runs once after the
 * tree is built and again on each AfterSelect, keeping the preview, size label and OK button in
 * step. Node icons go into the form's own ImageList, which Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Trees;

namespace Zenranix.Modeler.Images
{
    /// <summary>
    /// Picks an image from the image collections of the project: the tree shows the modules and
    /// folders with their image collections and the images in them, the preview shows the image
    /// under the cursor. OK returns the selected image, "None" closes with DialogResult.Ignore
    /// (no image on purpose), Cancel keeps the caller's value.
    /// </summary>
    public class ImageSelectorEditor : ModelerForm
    {
        /// <summary>
        /// Grows by one entry per node that has an icon, so NewTreeNode can take Count - 1 right
        /// after each Add as that node's index.
        /// </summary>
        private readonly ImageList treeImages = new ImageList { ColorDepth = ColorDepth.Depth32Bit };

        private TreeView treeImagesView;
        private PictureBox picPreview;
        private Label lblSize;
        private Button btnOK;
        private Button btnNone;
        private Button btnCancel;

        public ImageSelectorEditor(IHasContext context, MxImage initialSelection)
        {
            InitializeComponent();
            treeImagesView.ImageList = treeImages;
            TreeNode initialNode = null;
            // Repainting is held off while the whole tree is added.
            treeImagesView.BeginUpdate();
            foreach (Node node in Trees.GetDocumentNodes<MxImageCollection>(context, false))
            {
                TreeNode treeNode = ToTreeNode(node, initialSelection, ref initialNode);
                if (treeNode != null)
                {
                    treeImagesView.Nodes.Add(treeNode);
                }
            }
            treeImagesView.EndUpdate();
            // initialNode stays null when initialSelection is null or lies in no shown collection;
            // then nothing is selected and OK starts disabled.
            if (initialNode != null)
            {
                treeImagesView.SelectedNode = initialNode;
                initialNode.EnsureVisible();
            }
            // Called directly so the preview, label and OK button are set even when no node was
            // selected.
            UpdateSelection();
        }

        /// <summary>
        /// The image selected in the tree; null when a folder or collection is selected.
        /// </summary>
        public MxImage Selection
        {
            get { return treeImagesView.SelectedNode == null ? null : treeImagesView.SelectedNode.Tag as MxImage; }
        }

        /// <summary>
        /// Folders and collections without images are left out.
        /// </summary>
        private TreeNode ToTreeNode(Node node, MxImage initialSelection, ref TreeNode initialNode)
        {
            TreeNode treeNode = NewTreeNode(node.Object, node.Text, node.Image);
            var collection = node.Object as MxImageCollection;
            if (collection != null)
            {
                foreach (MxImage image in collection.Images)
                {
                    TreeNode imageNode = NewTreeNode(image, image.Name, image.Image);
                    treeNode.Nodes.Add(imageNode);
                    // If the same image turns up in more than one collection, the last matching
                    // node wins.
                    if (image == initialSelection)
                    {
                        initialNode = imageNode;
                    }
                }
            }
            else
            {
                foreach (Node child in node.GetChildren())
                {
                    TreeNode childNode = ToTreeNode(child, initialSelection, ref initialNode);
                    if (childNode != null)
                    {
                        treeNode.Nodes.Add(childNode);
                    }
                }
            }
            // A collection without images, or a folder whose children all came back null, returns
            // null and is skipped by its caller; a folder holding only one empty collection is
            // dropped entirely.
            return treeNode.Nodes.Count > 0 ? treeNode : null;
        }

        private TreeNode NewTreeNode(object obj, string text, Image image)
        {
            var treeNode = new TreeNode(text) { Tag = obj };
            if (image != null)
            {
                treeImages.Images.Add(image);
                treeNode.ImageIndex = treeNode.SelectedImageIndex = treeImages.Images.Count - 1;
            }
            return treeNode;
        }

        private void UpdateSelection()
        {
            MxImage image = Selection;
            picPreview.Image = image != null ? image.Image : null;
            // Shows the format followed by the pixel size, such as the format then "32x32".
            lblSize.Text = image != null ? image.Format + ", " + image.Image.Width + "x" + image.Image.Height : "";
            btnOK.Enabled = image != null;
        }

        private void treeImagesView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            UpdateSelection();
        }

        private void treeImagesView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only image nodes close the dialog; a double-click on a folder or collection does
            // nothing here.
            if (e.Node.Tag is MxImage)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                treeImages.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.treeImagesView = new TreeView();
            this.picPreview = new PictureBox();
            this.lblSize = new Label();
            this.btnOK = new Button();
            this.btnNone = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // treeImagesView
            // 
            this.treeImagesView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.treeImagesView.HideSelection = false;
            this.treeImagesView.Location = new Point(6, 6);
            this.treeImagesView.Name = "treeImagesView";
            this.treeImagesView.Size = new Size(300, 330);
            this.treeImagesView.TabIndex = 0;
            this.treeImagesView.AfterSelect += new TreeViewEventHandler(this.treeImagesView_AfterSelect);
            this.treeImagesView.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.treeImagesView_NodeMouseDoubleClick);
            // 
            // picPreview
            // 
            this.picPreview.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.picPreview.BorderStyle = BorderStyle.FixedSingle;
            this.picPreview.Location = new Point(312, 6);
            this.picPreview.Name = "picPreview";
            this.picPreview.Size = new Size(200, 306);
            this.picPreview.SizeMode = PictureBoxSizeMode.Zoom;
            // 
            // lblSize
            // 
            this.lblSize.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.lblSize.Location = new Point(312, 316);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new Size(200, 20);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(275, 342);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnNone
            // 
            this.btnNone.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnNone.DialogResult = DialogResult.Ignore;
            this.btnNone.Location = new Point(356, 342);
            this.btnNone.Name = "btnNone";
            this.btnNone.Size = new Size(75, 23);
            this.btnNone.TabIndex = 2;
            this.btnNone.Text = "None";
            this.btnNone.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(437, 342);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ImageSelectorEditor
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(518, 371);
            this.Controls.Add(this.treeImagesView);
            this.Controls.Add(this.picPreview);
            this.Controls.Add(this.lblSize);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnNone);
            this.Controls.Add(this.btnCancel);
            this.MinimumSize = new Size(400, 250);
            this.Name = "ImageSelectorEditor";
            this.Text = "Select Image";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
