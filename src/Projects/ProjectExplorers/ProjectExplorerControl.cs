/*
 * A dockable panel that shows the open project as a tree, with a toolbar to expand all, collapse
 * all and select the active document. Opening, closing and structure-change notifications all go
 * through Rebuild, which rebuilds the tree from ProjectNode.GetProjectTree, or disables it when no
 * project is open. For versioned projects, revision status changes also trigger a rebuild, passed
 * through MainForm.Execute. Tree events are cast to ProjectExplorerNode and handed to that node.
 * Drag-over decides whether a drop is allowed by checking documents, then folders, then modules.
 * Drag-drop then moves or copies into the folder returned by GetDropTarget.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Trees;
using NodePosition = Aga.Controls.Tree.NodePosition;

namespace Zenranix.Modeler.Projects.ProjectExplorers
{
    public class ProjectExplorerControl : ModelerDockControl
    {
        private System.ComponentModel.IContainer components;
        private Tree tree;
        private ToolStripEx toolStrip;
        private System.Windows.Forms.ToolStripButton btnExpandAll;
        private System.Windows.Forms.ToolStripButton btnCollapseAll;
        private System.Windows.Forms.ToolStripButton btnSelectActiveDocument;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;

        public ProjectExplorerControl()
        {
            InitializeComponent();
            toolStrip.Renderer = new ToolStripProfessionalRenderer(CustomProfessionalColors.Instance);
        }

        /// <summary>
        /// Follows the active document only when the KeepActiveDocumentSelected setting is on, and
        /// goes through the main form's explorer instance rather than through this one.
        /// </summary>
        protected override void ActivatedDocument(IDocument document)
        {
            if (ModelerGui.Instance.Settings.KeepActiveDocumentSelected)
            {
                ModelerGui.Instance.MainForm.ProjectExplorerControl.SetActiveDocument(document);
            }
        }

        /// <summary>
        /// A null document is ignored, so the current selection stays as it is.
        /// </summary>
        public void SetActiveDocument(IDocumentObject document)
        {
            if (document != null)
            {
                SelectNode(document);
            }
        }

        public void SelectObject(object obj)
        {
            SelectNode(obj);
            // Unlike SetActiveDocument, this also moves keyboard focus to the panel.
            Focus();
        }

        private void SelectNode(object obj)
        {
            tree.SelectedObject = null; // Clears old selection
            tree.SelectedObject = obj;
        }

        public void ExpandNodeOf(object obj)
        {
            tree.ExpandNodeOf(obj);
        }

        /// <summary>
        /// Keeps overwriting the result with each FolderBase met along the selected node path, so
        /// it returns the last one in enumeration order. It returns null when nothing is selected
        /// or no node on the path holds a FolderBase.
        /// </summary>
        public FolderBase GetDeepestFolderOrModuleFromSelection()
        {
            FolderBase res = null;
            foreach (Node journeyBuilderTreeNode in tree.GetSelectedNodePath())
            {
                if (journeyBuilderTreeNode.Object is FolderBase)
                {
                    res = (FolderBase)journeyBuilderTreeNode.Object;
                }
            }
            return res;
        }

        protected override void ProjectOpened(IProject openedProject)
        {
            Rebuild();
            if (openedProject.IsVersioned)
            {
                // The handler is added each time a versioned project opens, and every revision
                // status change rebuilds the whole tree.
                openedProject.RevStatusCache.SomethingChanged += () => ModelerGui.Instance.MainForm.Execute(Rebuild);
            }
        }

        protected override void ProjectClosed(IProject closedProject)
        {
            Rebuild();
        }

        protected override void ProjectStructureChanged()
        {
            Rebuild();
        }

        /// <summary>
        /// Without a project the tree is disabled rather than emptied; otherwise it is rebuilt from
        /// scratch on every call.
        /// </summary>
        private void Rebuild()
        {
            if (ModelerGui.Instance.Project == null)
            {
                tree.Disable();
            }
            else
            {
                tree.BuildTree(ProjectNode.GetProjectTree(false, ModelerGui.Instance.Project));
            }
        }

        private void btnExpandAll_Click(object sender, EventArgs e)
        {
            tree.ExpandAll();
        }

        private void btnCollapseAll_Click(object sender, EventArgs e)
        {
            tree.CollapseAll();
        }

        private void tree_NodeActivated(Node node)
        {
            ((ProjectExplorerNode)node).NodeActivated();
        }

        private void tree_RenamePressed()
        {
            ProjectExplorerNode node = (ProjectExplorerNode)tree.SelectedNode;
            if (node != null)
            {
                node.Rename();
            }
        }

        private void tree_DeletePressed()
        {
            ProjectExplorerNode node = (ProjectExplorerNode)tree.SelectedNode;
            if (node != null)
            {
                node.Delete();
            }
        }

        /// <summary>
        /// Rejections come first: any target inside the project's system module refuses every drop.
        /// After that, the first handler that accepts wins. Modules can only be reordered, so a
        /// dragged module is accepted only when it is editable, the target is a Module and the
        /// position is Before or After, never Inside.
        /// </summary>
        private bool tree_NodeDragOver(Node targetNode, NodePosition position, IDataObject data, bool copy)
        {
            IFolder firstFolder = ((ProjectExplorerNode)targetNode).GetDropTarget();

            //disallow drag&drop into the system module
            if (firstFolder != null && firstFolder.GetModule() == firstFolder.GetProject().MySystemModule)
            {
                return false;
            }

            if (HandleNamedDocumentDragOver(data, position, copy, firstFolder))
                return true;

            if (HandleFolderDragOver(data, position, copy, firstFolder))
                return true;

            Module draggedModule = DragDropUtil.GetModelerData<Module>(data);
            if (draggedModule != null && draggedModule.IsEditable && firstFolder is Module && position != NodePosition.Inside)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Folders may only be moved, never copied, and only Inside a target.
        /// </summary>
        private static bool HandleFolderDragOver(IDataObject data, NodePosition position, bool copy, IFolder target)
        {
            Folder draggedFolder = DragDropUtil.GetModelerData<Folder>(data);
            if (draggedFolder != null && target != null && position == NodePosition.Inside)
            {
                if (copy) { return false; } // No copy for folders.
                if (draggedFolder.Container == target) { return false; } // Disallow drag to current container
                // Stops a folder from being dropped into one of its own descendants, which would
                // make the hierarchy circular.
                if (StorageUtil.ContainsUnit(draggedFolder, target)) { return false; } // Disallow drag into child folder
                return true;
            }
            return false;
        }

        private static bool HandleNamedDocumentDragOver(IDataObject data, NodePosition position, bool copy, IFolder target)
        {
            NamedDocument draggedDocument = DragDropUtil.GetModelerData<NamedDocument>(data);
            if (draggedDocument != null && target != null && position == NodePosition.Inside)
            {
                // A copy is accepted before the container check, so duplicating a document into
                // its own folder is allowed, while moving it there is not.
                if (copy) { return true; }
                if (draggedDocument.Container == target) { return false; } // Disallow drag to current container
                return true;
            }
            return false;
        }

        /// <summary>
        /// Validity is not checked again here; the drop relies on drag-over having rejected bad
        /// targets. The three payload checks run independently of each other.
        /// </summary>
        private void tree_NodeDragDrop(Node targetNode, NodePosition position, IDataObject data, bool copy)
        {
            IFolder firstFolder = ((ProjectExplorerNode)targetNode).GetDropTarget();

            INamedDocument document = DragDropUtil.GetModelerData<INamedDocument>(data);
            if (document != null && position == NodePosition.Inside)
            {
                if (copy)
                {
                    firstFolder.DuplicateDocument(document);
                }
                else
                {
                    firstFolder.MoveDocument(document);
                }
            }
            IConcreteFolder draggedFolder = DragDropUtil.GetModelerData<IConcreteFolder>(data);
            if (draggedFolder != null)
            {
                firstFolder.MoveFolder(draggedFolder);
            }

            Module module = DragDropUtil.GetModelerData<Module>(data);
            if (module != null)
            {
                // After gives true and Before gives false. The cast below relies on drag-over
                // having accepted a module only over a Module target.
                bool moveAfter = position == NodePosition.After;
                module.Move((Module)firstFolder, moveAfter);
                // Announces the new module order to listeners on the container.
                module.Container.RaiseStructureChanged();
            }
        }

        /// <summary>
        /// A null node means the menu opened on empty space, so the project-level items are used.
        /// </summary>
        private void tree_ContextMenuOpening(Node node, System.Collections.Generic.List<ToolStripItem> items)
        {
            if (node == null)
            {
                ProjectNode.StaticContextMenuOpening(this, ModelerGui.Instance.Project, items);
            }
            else
            {
                ((ProjectExplorerNode)node).ContextMenuOpening(this, items);
            }
        }

        private void btnSelectActiveDocument_Click(object sender, EventArgs e)
        {
            // When there is no active document, SetActiveDocument does nothing.
            SetActiveDocument(ModelerGui.Instance.GetActiveDocument());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The toolStrip is added after the tree, so it docks at its default top position first and
        /// the tree fills the space that remains.
        /// </summary>
        private void InitializeComponent()
        {
            this.tree = new Zenranix.Modeler.Utility.Trees.Tree();
            this.toolStrip = new Zenranix.Modeler.Utility.ToolStripEx();
            this.btnExpandAll = new System.Windows.Forms.ToolStripButton();
            this.btnCollapseAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSelectActiveDocument = new System.Windows.Forms.ToolStripButton();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // tree
            // 
            this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree.Location = new System.Drawing.Point(0, 25);
            this.tree.Name = "tree";
            this.tree.RootIsSorted = false;
            this.tree.Size = new System.Drawing.Size(256, 487);
            this.tree.TabIndex = 1;
            this.tree.NodeActivated += new System.Action<Zenranix.Modeler.Utility.Trees.Node>(this.tree_NodeActivated);
            this.tree.DeletePressed += new System.Action(this.tree_DeletePressed);
            this.tree.RenamePressed += new System.Action(this.tree_RenamePressed);
            this.tree.NodeDragOver += new Zenranix.Modeler.Utility.Trees.Tree.DragOverDelegate(this.tree_NodeDragOver);
            this.tree.NodeDragDrop += new Zenranix.Modeler.Utility.Trees.Tree.DragDropDelegate(this.tree_NodeDragDrop);
            this.tree.ContextMenuOpening += new Zenranix.Modeler.Utility.Trees.Tree.ContextMenuOpeningDelegate(this.tree_ContextMenuOpening);
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnExpandAll,
            this.btnCollapseAll,
            this.toolStripSeparator1,
            this.btnSelectActiveDocument});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(256, 25);
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = "toolStrip";
            // 
            // btnExpandAll
            // 
            this.btnExpandAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnExpandAll.Image = global::Zenranix.Modeler.Properties.Resources.ExpandAll;
            this.btnExpandAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnExpandAll.Name = "btnExpandAll";
            this.btnExpandAll.Size = new System.Drawing.Size(23, 22);
            this.btnExpandAll.Text = "Expand All";
            this.btnExpandAll.Click += new System.EventHandler(this.btnExpandAll_Click);
            // 
            // btnCollapseAll
            // 
            this.btnCollapseAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCollapseAll.Image = global::Zenranix.Modeler.Properties.Resources.CollapseAll;
            this.btnCollapseAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCollapseAll.Name = "btnCollapseAll";
            this.btnCollapseAll.Size = new System.Drawing.Size(23, 22);
            this.btnCollapseAll.Text = "Collapse All";
            this.btnCollapseAll.Click += new System.EventHandler(this.btnCollapseAll_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // btnSelectActiveDocument
            // 
            this.btnSelectActiveDocument.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSelectActiveDocument.Image = global::Zenranix.Modeler.Properties.Resources.find_tab_in_tree;
            this.btnSelectActiveDocument.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSelectActiveDocument.Name = "btnSelectActiveDocument";
            this.btnSelectActiveDocument.Size = new System.Drawing.Size(23, 22);
            this.btnSelectActiveDocument.Text = "Select Active Document";
            this.btnSelectActiveDocument.Click += new System.EventHandler(this.btnSelectActiveDocument_Click);
            // 
            // ProjectExplorerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.tree);
            this.Controls.Add(this.toolStrip);
            this.Name = "ProjectExplorerControl";
            this.Size = new System.Drawing.Size(256, 512);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
