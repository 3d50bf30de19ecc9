/*
 * Mirrors a forest of Node objects into a TreeView, where each TreeNode's Tag holds its Node. A
 * lazy node gets one untagged placeholder child until it is expanded or searched, and then its
 * real children are made. BuildTree throws the old view away and rebuilds it, carrying over
 * expanded state, selection and scroll position by each node's Object. A building flag keeps
 * SelectionChanged quiet during the rebuild. Images are composed once per image and status-image
 * pair into a shared image list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility.Trees
{
    /// <summary>
    /// Shows a forest of Nodes in a TreeView. BuildTree can be called again with new nodes; nodes
    /// whose objects were expanded or selected before stay so. Lazy nodes make their children when
    /// they are first expanded. Double click and Enter activate a node, Delete and F2 ask the owner
    /// to delete or rename the selection, a right click asks for context menu items.
    /// </summary>
    public partial class Tree : UserControl
    {
        /// <summary>
        /// Handlers add items to the list; if none are added, no menu is shown.
        /// </summary>
        public delegate void ContextMenuOpeningDelegate(Node node, List<ToolStripItem> items);

        /// <summary>
        /// This is the text of the untagged dummy child that makes a lazy node show an expand sign
        /// before its children exist.
        /// </summary>
        private const string LazyPlaceholder = "\u0001lazy";

        private readonly TreeView treeView;
        private readonly ImageList imageList;
        /// <summary>
        /// Maps a pair of image objects to its composed image's index, so nodes with the same pair
        /// share one image list entry.
        /// </summary>
        private readonly Dictionary<Tuple<Image, Image>, int> imageIndexes = new Dictionary<Tuple<Image, Image>, int>();
        /// <summary>
        /// True while BuildTree rebuilds the nodes; AfterSelect then raises no SelectionChanged.
        /// </summary>
        private bool building;

        public event Action<Node> NodeActivated;
        public event Action<object> SelectionChanged;
        public event Action DeletePressed;
        public event Action RenamePressed;
        public event ContextMenuOpeningDelegate ContextMenuOpening;

        public Tree()
        {
            imageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
            // Index 0 is the empty image of nodes without one.
            imageList.Images.Add(new Bitmap(16, 16));

            // HideSelection is false so the selected node stays highlighted when the tree loses
            // focus.
            treeView = new TreeView
            {
                Dock = DockStyle.Fill,
                BorderStyle = BorderStyle.None,
                HideSelection = false,
                ImageList = imageList,
                ImageIndex = 0,
                SelectedImageIndex = 0,
                FullRowSelect = false
            };
            treeView.BeforeExpand += TreeView_BeforeExpand;
            treeView.AfterSelect += TreeView_AfterSelect;
            treeView.NodeMouseDoubleClick += TreeView_NodeMouseDoubleClick;
            treeView.NodeMouseClick += TreeView_NodeMouseClick;
            treeView.MouseUp += TreeView_MouseUp;
            treeView.KeyDown += TreeView_KeyDown;
            InitDragDrop();
            Controls.Add(treeView);
        }

        public TreeView TreeView
        {
            get { return treeView; }
        }

        /// <summary>The root nodes are shown sorted by text; their children keep their order.</summary>
        public bool RootIsSorted { get; set; }

        public Node SelectedNode
        {
            get { return treeView.SelectedNode == null ? null : (Node)treeView.SelectedNode.Tag; }
        }

        /// <summary>
        /// The object of the selected node. Setting it selects (and shows) the node of the object,
        /// making lazy children on the way if needed; null clears the selection.
        /// </summary>
        public object SelectedObject
        {
            get { return SelectedNode == null ? null : SelectedNode.Object; }
            set
            {
                if (value == null)
                {
                    treeView.SelectedNode = null;
                    return;
                }
                var treeNode = FindTreeNode(value);
                if (treeNode != null)
                {
                    treeView.SelectedNode = treeNode;
                    treeNode.EnsureVisible();
                }
            }
        }

        public void BuildTree(IEnumerable<Node> nodes)
        {
            // State is read before the nodes are cleared. Only nodes made so far count, because
            // AllTreeNodes skips placeholders, and a null Object cannot be restored.
            var expanded = new HashSet<object>(AllTreeNodes().Where(n => n.IsExpanded).Select(n => ((Node)n.Tag).Object).Where(o => o != null));
            var selected = SelectedObject;
            var topObject = treeView.TopNode == null ? null : ((Node)treeView.TopNode.Tag).Object;

            building = true;
            treeView.BeginUpdate();
            try
            {
                // Any selection event raised by clearing is swallowed because building is set.
                treeView.SelectedNode = null;
                treeView.Nodes.Clear();
                var roots = nodes.ToList();
                if (RootIsSorted)
                    roots = roots.OrderBy(n => n.Text, StringComparer.CurrentCultureIgnoreCase).ToList();
                foreach (var node in roots)
                    treeView.Nodes.Add(CreateTreeNode(node));
                // The list is a snapshot, because expanding a lazy node replaces its placeholder
                // while the loop runs. Children made by those expansions are not visited, so their
                // earlier expanded state is not restored here.
                foreach (var treeNode in AllTreeNodes().ToList())
                {
                    var node = (Node)treeNode.Tag;
                    if (node.InitiallyExpanded || (node.Object != null && expanded.Contains(node.Object)))
                        treeNode.Expand();
                }
                // This undoes Disable.
                Enabled = true;
            }
            finally
            {
                treeView.EndUpdate();
                building = false;
            }

            // This runs after building is reset, so restoring the selection raises
            // SelectionChanged. It may open lazy nodes to reach the object; if the object is gone,
            // nothing stays selected.
            if (selected != null)
                SelectedObject = selected;
            // The scroll position is restored only to a node that already exists, and no lazy node
            // is opened for it.
            var top = topObject == null ? null : FindMaterialized(topObject);
            if (top != null)
                treeView.TopNode = top;
        }

        /// <summary>Empties the tree and disables it, for when there is nothing to show.</summary>
        public void Disable()
        {
            treeView.SelectedNode = null;
            treeView.Nodes.Clear();
            Enabled = false;
        }

        public void ExpandAll()
        {
            treeView.BeginUpdate();
            treeView.ExpandAll();
            treeView.EndUpdate();
        }

        public void CollapseAll()
        {
            treeView.CollapseAll();
        }

        public void ExpandFirstLevel()
        {
            foreach (TreeNode root in treeView.Nodes)
                root.Expand();
        }

        public void ExpandNodeOf(object obj)
        {
            var treeNode = FindTreeNode(obj);
            if (treeNode != null)
                treeNode.Expand();
        }

        /// <summary>The nodes from the root down to the selected node; empty without a selection.</summary>
        public List<Node> GetSelectedNodePath()
        {
            // Walking up from the selection and inserting at the front puts the root first, for
            // example [root, folder, item].
            var path = new List<Node>();
            for (var treeNode = treeView.SelectedNode; treeNode != null; treeNode = treeNode.Parent)
                path.Insert(0, (Node)treeNode.Tag);
            return path;
        }

        public void SelectNextNode()
        {
            var current = treeView.SelectedNode;
            // Without a selection the first root is chosen. NextVisibleNode steps over the
            // children of collapsed nodes, and at the last visible node the selection stays.
            var next = current == null ? (treeView.Nodes.Count > 0 ? treeView.Nodes[0] : null) : current.NextVisibleNode;
            if (next != null)
                treeView.SelectedNode = next;
        }

        public void SelectPreviousNode()
        {
            var current = treeView.SelectedNode;
            var previous = current == null ? null : current.PrevVisibleNode;
            if (previous != null)
                treeView.SelectedNode = previous;
        }

        /// <summary>Drag and drop of nodes, where the build has it.</summary>
        partial void InitDragDrop();

        #region Tree nodes

        private TreeNode CreateTreeNode(Node node)
        {
            var index = GetImageIndex(node.Image, node.StatusImage);
            var treeNode = new TreeNode(node.Text ?? "") { Tag = node, ImageIndex = index, SelectedImageIndex = index };
            // A lazy node gets only the placeholder, so its children are not made yet; any other
            // node has its whole subtree built now.
            if (node.IsLazy)
                treeNode.Nodes.Add(new TreeNode(LazyPlaceholder));
            else
                AddChildren(treeNode, node);
            return treeNode;
        }

        private void AddChildren(TreeNode treeNode, Node node)
        {
            foreach (var child in node.GetChildren())
                treeNode.Nodes.Add(CreateTreeNode(child));
        }

        private static bool HasPlaceholder(TreeNode treeNode)
        {
            // A real child always has a Node in its Tag, so one untagged child with the
            // placeholder text marks children still to be made.
            return treeNode.Nodes.Count == 1 && treeNode.Nodes[0].Tag == null && treeNode.Nodes[0].Text == LazyPlaceholder;
        }

        private void MakeLazyChildren(TreeNode treeNode)
        {
            if (!HasPlaceholder(treeNode))
                return;
            // The placeholder is removed first. GetChildren then runs the node's lazy function
            // once, because Node forgets it after the first call.
            treeNode.Nodes.Clear();
            AddChildren(treeNode, (Node)treeNode.Tag);
        }

        private void TreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Children are made just before the tree view shows them, whether the user expands the
            // node or code calls Expand.
            MakeLazyChildren(e.Node);
        }

        /// <summary>A node's image with its status image drawn over it, added to the image list once.</summary>
        private int GetImageIndex(Image image, Image statusImage)
        {
            // Index 0 is the blank image added in the constructor.
            if (image == null && statusImage == null)
                return 0;
            // The key compares the two image objects, so equal pictures held in different Image
            // objects get separate entries. Both images are stretched to 16 by 16, and the status
            // image is drawn last, on top.
            var key = Tuple.Create(image, statusImage);
            int index;
            if (imageIndexes.TryGetValue(key, out index))
                return index;

            var size = imageList.ImageSize;
            var bitmap = new Bitmap(size.Width, size.Height);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                if (image != null)
                    graphics.DrawImage(image, new Rectangle(Point.Empty, size));
                if (statusImage != null)
                    graphics.DrawImage(statusImage, new Rectangle(Point.Empty, size));
            }
            imageList.Images.Add(bitmap);
            // Add appends, so the new image's index is the last one; with the blank at 0, the
            // first composed image gets 1.
            index = imageList.Images.Count - 1;
            imageIndexes[key] = index;
            return index;
        }

        private IEnumerable<TreeNode> AllTreeNodes()
        {
            // Roots and children are pushed in reverse, so popping yields a depth-first walk in
            // display order. Untagged placeholders are skipped and not descended into.
            var stack = new Stack<TreeNode>(treeView.Nodes.Cast<TreeNode>().Reverse());
            while (stack.Count > 0)
            {
                var treeNode = stack.Pop();
                if (treeNode.Tag == null)
                    continue;
                yield return treeNode;
                foreach (TreeNode child in treeNode.Nodes.Cast<TreeNode>().Reverse())
                    stack.Push(child);
            }
        }

        private TreeNode FindMaterialized(object obj)
        {
            // Object.Equals is used, and the first match in display order wins.
            return AllTreeNodes().FirstOrDefault(n => Equals(((Node)n.Tag).Object, obj));
        }

        /// <summary>
        /// Finds the tree node of an object; when it is not among the nodes made so far, lazy nodes
        /// are opened (depth first) until it is found.
        /// </summary>
        private TreeNode FindTreeNode(object obj)
        {
            var found = FindMaterialized(obj);
            if (found != null)
                return found;
            return FindInLazy(treeView.Nodes, obj);
        }

        private TreeNode FindInLazy(TreeNodeCollection treeNodes, object obj)
        {
            foreach (TreeNode treeNode in treeNodes)
            {
                if (treeNode.Tag == null)
                    continue;
                // A placeholder is opened only when the object lies somewhere below this node. The
                // walk then goes on into the new children, where deeper placeholders are checked
                // the same way.
                if (HasPlaceholder(treeNode) && Contains((Node)treeNode.Tag, obj))
                    MakeLazyChildren(treeNode);
                if (Equals(((Node)treeNode.Tag).Object, obj))
                    return treeNode;
                var found = FindInLazy(treeNode.Nodes, obj);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static bool Contains(Node node, object obj)
        {
            // Every descendant's GetChildren is called, so the lazy children of each Node below
            // are made, even where no tree nodes are made for them.
            return node.GetChildren().Any(c => Equals(c.Object, obj) || Contains(c, obj));
        }

        #endregion

        #region Mouse and keys

        private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Selections made by code outside BuildTree also raise SelectionChanged.
            if (!building)
                SelectionChanged?.Invoke(SelectedObject);
        }

        private void TreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only a left double click activates a node, and untagged placeholder nodes are
            // ignored.
            if (e.Button == MouseButtons.Left && e.Node != null && e.Node.Tag != null)
                NodeActivated?.Invoke((Node)e.Node.Tag);
        }

        private void TreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A right click selects the node it is on, so the context menu is about that node.
            if (e.Button == MouseButtons.Right && e.Node != null)
                treeView.SelectedNode = e.Node;
        }

        private void TreeView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right || ContextMenuOpening == null)
                return;
            var treeNode = treeView.GetNodeAt(e.Location);
            // A right click on empty space gives a null node, so handlers can offer items that
            // apply to the whole tree.
            var node = treeNode == null ? null : (Node)treeNode.Tag;
            var items = new List<ToolStripItem>();
            ContextMenuOpening(node, items);
            if (items.Count == 0)
                return;
            var menu = new SingleUseContextMenuStrip();
            menu.Items.AddRange(items.ToArray());
            menu.Show(treeView, e.Location);
        }

        private void TreeView_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    if (SelectedNode != null)
                    {
                        // Enter is marked handled only when a node is selected. Delete and F2 are
                        // always marked handled, even when no one listens.
                        NodeActivated?.Invoke(SelectedNode);
                        e.Handled = true;
                    }
                    break;
                case Keys.Delete:
                    DeletePressed?.Invoke();
                    e.Handled = true;
                    break;
                case Keys.F2:
                    RenamePressed?.Invoke();
                    e.Handled = true;
                    break;
            }
        }

        #endregion
    }
}
