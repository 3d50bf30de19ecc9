/*
 * Adds drag and drop to the tree. A draggable node's object is dragged out as the data; during
 * drag over and drop, the node under the mouse and a before, inside or after position are handed
 * to the owner's handlers. The drag-over handler decides whether a drop is allowed.
 */
using System.Drawing;
using System.Windows.Forms;
using Aga.Controls.Tree;

namespace Zenranix.Modeler.Utility.Trees
{
    public partial class Tree
    {
        /// <summary>Whether the dragged data may be dropped at position relative to targetNode.</summary>
        public delegate bool DragOverDelegate(Node targetNode, NodePosition position, IDataObject data, bool copy);

        /// <summary>
        /// Carries out a drop at a target, position and copy mode that the drag-over handler
        /// allowed.
        /// </summary>
        public delegate void DragDropDelegate(Node targetNode, NodePosition position, IDataObject data, bool copy);

        public event DragOverDelegate NodeDragOver;
        public event DragDropDelegate NodeDragDrop;

        partial void InitDragDrop()
        {
            treeView.AllowDrop = true;
            treeView.ItemDrag += TreeView_ItemDrag;
            treeView.DragOver += TreeView_DragOver;
            treeView.DragDrop += TreeView_DragDrop;
        }

        /// <summary>A draggable node's object is dragged; holding Ctrl makes it a copy.</summary>
        private void TreeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            var treeNode = e.Item as TreeNode;
            var node = treeNode == null ? null : treeNode.Tag as Node;
            if (node == null || !node.Draggable || node.Object == null)
                return;
            treeView.DoDragDrop(new DataObject(node.Object), DragDropEffects.Move | DragDropEffects.Copy);
        }

        private void TreeView_DragOver(object sender, DragEventArgs e)
        {
            NodePosition position;
            var target = GetDropTarget(e, out position);
            // Bit 8 of KeyState is the Ctrl key: held down, the drag is a copy, otherwise a move.
            bool copy = (e.KeyState & 8) != 0;
            // With no handler, or no node under the mouse, the effect is None.
            bool allowed = target != null && NodeDragOver != null && NodeDragOver(target, position, e.Data, copy);
            e.Effect = !allowed ? DragDropEffects.None : copy ? DragDropEffects.Copy : DragDropEffects.Move;
        }

        private void TreeView_DragDrop(object sender, DragEventArgs e)
        {
            NodePosition position;
            var target = GetDropTarget(e, out position);
            bool copy = (e.KeyState & 8) != 0;
            // The drag-over handler is asked again, so a drop happens only where it is allowed;
            // without a drag-over handler nothing is dropped.
            if (target != null && NodeDragDrop != null && NodeDragOver != null && NodeDragOver(target, position, e.Data, copy))
                NodeDragDrop(target, position, e.Data, copy);
        }

        /// <summary>
        /// The node under the mouse; the upper and lower quarter of its row mean before and after
        /// it, the middle means inside it.
        /// </summary>
        private Node GetDropTarget(DragEventArgs e, out NodePosition position)
        {
            position = NodePosition.Inside;
            var point = treeView.PointToClient(new Point(e.X, e.Y));
            var treeNode = treeView.GetNodeAt(point);
            if (treeNode == null || treeNode.Tag == null)
                return null;
            var bounds = treeNode.Bounds;
            // Example: a row 16 pixels high gives a quarter of 4, so the top 4 pixels mean Before,
            // the bottom 4 After and the 8 between Inside.
            int quarter = bounds.Height / 4;
            if (point.Y < bounds.Top + quarter)
                position = NodePosition.Before;
            else if (point.Y >= bounds.Bottom - quarter)
                position = NodePosition.After;
            return (Node)treeNode.Tag;
        }
    }
}
