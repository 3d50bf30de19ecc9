// Stand-in written for this project for the Aga tree-grid control (Aga.Controls.Tree.TreeViewAdv): an owner-drawn
// Windows Forms control that shows the rows of an ITreeModel in columns, drawn by node controls, with expand and
// collapse, one selected row, incremental search and the mouse and selection events the program handles.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Aga.Controls.Tree.NodeControls;

namespace Aga.Controls.Tree
{
    /// <summary>Where a dragged node would go relative to the node under the mouse.</summary>
    public enum NodePosition
    {
        Inside,
        Before,
        After
    }

    /// <summary>Supplies the tooltip of a cell instead of the cell's own text.</summary>
    public interface IToolTipProvider
    {
        string GetToolTip(TreeNodeAdv node, NodeControl nodeControl);
    }

    /// <summary>One row of the tree; Tag is the model object.</summary>
    public class TreeNodeAdv
    {
        /// <summary>
        /// In this stub Parent, Level, Children, IsExpanded and IsLeaf are internal, while Aga's
        /// TreeNodeAdv exposes them publicly. Code outside this assembly therefore cannot read them
        /// or expand a row by setting IsExpanded.
        /// </summary>
        internal readonly TreeNodeAdv Parent;
        internal readonly int Level;
        internal List<TreeNodeAdv> Children;
        internal bool IsExpanded;
        internal bool IsLeaf;

        internal TreeNodeAdv(TreeNodeAdv parent, object tag)
        {
            Parent = parent;
            Tag = tag;
            Level = parent == null ? -1 : parent.Level + 1;
        }

        public object Tag { get; private set; }

        internal TreePath Path
        {
            get { return Parent == null ? new TreePath() : new TreePath(Parent.Path, Tag); }
        }
    }

    /// <summary>The node control at a point of the tree (Control is null where there is none).</summary>
    public struct NodeControlInfo
    {
        internal NodeControlInfo(NodeControl control, TreeNodeAdv node, Rectangle bounds)
        {
            Control = control;
            Node = node;
            Bounds = bounds;
        }

        public NodeControl Control { get; private set; }
        internal TreeNodeAdv Node { get; private set; }
        internal Rectangle Bounds { get; private set; }
    }

    public class TreeNodeAdvMouseEventArgs : MouseEventArgs
    {
        internal TreeNodeAdvMouseEventArgs(MouseEventArgs e, NodeControlInfo info) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            Node = info.Node;
            Control = info.Control;
        }

        public TreeNodeAdv Node { get; private set; }

        /// <summary>The node control that was clicked, or null.</summary>
        public NodeControl Control { get; private set; }

        /// <summary>Set by a handler to stop the tree's own handling (check box flip, expand on double-click).</summary>
        public bool Handled { get; set; }
    }

    public class TreeColumn
    {
        private int width = 50;
        private SortOrder sortOrder;
        internal TreeViewAdv Owner;

        public string Header { get; set; }

        public string TooltipText { get; set; }

        /// <summary>Shown as an arrow in the header.</summary>
        public SortOrder SortOrder
        {
            get { return sortOrder; }
            set
            {
                sortOrder = value;
                Owner?.Invalidate();
            }
        }

        public int Width
        {
            get { return width; }
            set
            {
                width = Math.Max(0, value);
                Owner?.Invalidate();
            }
        }
    }

    public class TreeColumnCollection : Collection<TreeColumn>
    {
        private readonly TreeViewAdv owner;

        internal TreeColumnCollection(TreeViewAdv owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, TreeColumn item)
        {
            item.Owner = owner;
            base.InsertItem(index, item);
            owner.Invalidate();
        }
    }

    public class NodeControlsCollection : Collection<NodeControl>
    {
        private readonly TreeViewAdv owner;

        internal NodeControlsCollection(TreeViewAdv owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, NodeControl item)
        {
            base.InsertItem(index, item);
            owner.Invalidate();
        }
    }

    public class TreeViewAdv : Control
    {
        private const int IndentWidth = 16;
        private const int ResizeMargin = 3;

        /// <summary>
        /// This stub has only a vertical scroll bar. Aga's TreeViewAdv also scrolls horizontally,
        /// but here rows and columns wider than the control are cut off at its right edge.
        /// </summary>
        private readonly VScrollBar scrollBar = new VScrollBar { Dock = DockStyle.Right, Visible = false };
        private readonly ToolTip toolTip = new ToolTip();
        private readonly List<TreeNodeAdv> rows = new List<TreeNodeAdv>();
        private ITreeModel model;
        private TreeNodeAdv root;
        private TreeNodeAdv selectedNode;
        private BorderStyle borderStyle = BorderStyle.Fixed3D;
        private int rowHeight = 16;
        private bool useColumns;
        private string shownToolTip;
        private string search = "";
        private DateTime lastKey;
        private TreeColumn resizing;
        private int resizeStartX, resizeStartWidth;

        public event EventHandler<TreeNodeAdvMouseEventArgs> NodeMouseClick;
        public event EventHandler<TreeNodeAdvMouseEventArgs> NodeMouseDoubleClick;
        public event EventHandler SelectionChanged;

        public TreeViewAdv()
        {
            Columns = new TreeColumnCollection(this);
            NodeControls = new NodeControlsCollection(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            LineColor = SystemColors.ControlDark;
            scrollBar.ValueChanged += (s, e) => Invalidate();
            Controls.Add(scrollBar);
        }

        public TreeColumnCollection Columns { get; private set; }

        public NodeControlsCollection NodeControls { get; private set; }

        public ITreeModel Model
        {
            get { return model; }
            set
            {
                if (model != null)
                    model.StructureChanged -= Model_StructureChanged;
                model = value;
                if (model != null)
                    model.StructureChanged += Model_StructureChanged;
                root = new TreeNodeAdv(null, null) { IsExpanded = true };
                LoadChildren(root, null);
                SelectedNode = null;
                UpdateRows();
            }
        }

        public TreeNodeAdv SelectedNode
        {
            get { return selectedNode; }
            set
            {
                if (selectedNode == value)
                    return;
                selectedNode = value;
                EnsureVisible(value);
                Invalidate();
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public BorderStyle BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                Invalidate();
            }
        }

        public int RowHeight
        {
            get { return rowHeight; }
            set
            {
                rowHeight = Math.Max(1, value);
                UpdateRows();
            }
        }

        /// <summary>True: a header row and the node controls in their ParentColumn. False: the node controls of a
        /// row one after the other.</summary>
        public bool UseColumns
        {
            get { return useColumns; }
            set
            {
                useColumns = value;
                UpdateRows();
            }
        }

        /// <summary>True: the selection colour fills the whole row, not only the node controls.</summary>
        public bool FullRowSelect { get; set; }

        /// <summary>Shows the cell text (or the DefaultToolTipProvider's text) as a tooltip over a cell.</summary>
        public bool ShowNodeToolTips { get; set; }

        public IToolTipProvider DefaultToolTipProvider { get; set; }

        /// <summary>Colour of the expand and collapse boxes.</summary>
        public Color LineColor { get; set; }

        /// <summary>Kept for the designer: this stand-in has no drag and drop of nodes.</summary>
        public Color DragDropMarkColor { get; set; }

        /// <summary>Kept for the designer: children are always read when a node is first expanded, on the UI
        /// thread.</summary>
        public bool AsyncExpanding { get; set; }

        /// <summary>Kept for the designer: children are always read when a node is first expanded.</summary>
        public bool LoadOnDemand { get; set; }

        /// <summary>The client area less the vertical scroll bar.</summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                var r = ClientRectangle;
                if (scrollBar.Visible)
                    r.Width -= scrollBar.Width;
                return r;
            }
        }

        public TreeNodeAdv GetNodeAt(Point point)
        {
            int index = RowIndexAt(point.Y);
            return index < 0 ? null : rows[index];
        }

        public NodeControlInfo GetNodeControlInfoAt(Point point)
        {
            var node = GetNodeAt(point);
            if (node == null)
                return new NodeControlInfo();
            var cell = Cells(node, RowTop(rows.IndexOf(node))).FirstOrDefault(c => c.Bounds.Contains(point));
            return cell.Control == null ? new NodeControlInfo(null, node, Rectangle.Empty) : cell;
        }

        private int HeaderHeight
        {
            get { return useColumns ? rowHeight + 4 : 0; }
        }

        private int FirstRow
        {
            get { return scrollBar.Visible ? scrollBar.Value : 0; }
        }

        private int VisibleRowCount
        {
            get { return Math.Max(1, (ClientSize.Height - HeaderHeight) / rowHeight); }
        }

        private int RowTop(int index)
        {
            return HeaderHeight + (index - FirstRow) * rowHeight;
        }

        private int RowIndexAt(int y)
        {
            if (y < HeaderHeight)
                return -1;
            int index = FirstRow + (y - HeaderHeight) / rowHeight;
            return index < rows.Count ? index : -1;
        }

        private void Model_StructureChanged(object sender, TreePathEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => Model_StructureChanged(sender, e)));
                return;
            }
            var node = FindNode(e.Path);
            if (node == null || node.Children == null)
                return;
            LoadChildren(node, node.Children);
            UpdateRows();
            if (selectedNode != null && !rows.Contains(selectedNode))
                SelectedNode = rows.FirstOrDefault(r => Equals(r.Tag, selectedNode.Tag) && r.Level == selectedNode.Level);
        }

        private TreeNodeAdv FindNode(TreePath path)
        {
            var node = root;
            foreach (var item in path.FullPath)
            {
                node = node?.Children?.FirstOrDefault(c => Equals(c.Tag, item));
                if (node == null)
                    return null;
            }
            return node;
        }

        /// <summary>Reads the children of a node from the model; children that were shown before keep their
        /// expanded state.</summary>
        private void LoadChildren(TreeNodeAdv node, List<TreeNodeAdv> previous)
        {
            node.Children = new List<TreeNodeAdv>();
            if (model == null)
                return;
            var items = model.GetChildren(node.Path);
            if (items == null)
                return;
            foreach (var item in items)
            {
                var child = new TreeNodeAdv(node, item);
                child.IsLeaf = model.IsLeaf(child.Path);
                var old = previous?.FirstOrDefault(p => Equals(p.Tag, item));
                if (old != null && old.IsExpanded && !child.IsLeaf)
                {
                    child.IsExpanded = true;
                    LoadChildren(child, old.Children);
                }
                node.Children.Add(child);
            }
        }

        private void UpdateRows()
        {
            rows.Clear();
            if (root != null)
                AddRows(root);
            int visible = VisibleRowCount;
            scrollBar.Visible = rows.Count > visible;
            scrollBar.Maximum = Math.Max(0, rows.Count - 1);
            scrollBar.LargeChange = visible;
            scrollBar.Value = Math.Max(0, Math.Min(scrollBar.Value, rows.Count - visible));
            Invalidate();
        }

        private void AddRows(TreeNodeAdv node)
        {
            if (!node.IsExpanded || node.Children == null)
                return;
            foreach (var child in node.Children)
            {
                rows.Add(child);
                AddRows(child);
            }
        }

        private void Toggle(TreeNodeAdv node)
        {
            if (node.IsLeaf)
                return;
            if (!node.IsExpanded && node.Children == null)
                LoadChildren(node, null);
            node.IsExpanded = !node.IsExpanded;
            UpdateRows();
            if (!node.IsExpanded && selectedNode != null && !rows.Contains(selectedNode))
                SelectedNode = node;
        }

        private void EnsureVisible(TreeNodeAdv node)
        {
            int index = rows.IndexOf(node);
            if (index < 0 || !scrollBar.Visible)
                return;
            if (index < scrollBar.Value)
                scrollBar.Value = index;
            else if (index >= scrollBar.Value + VisibleRowCount)
                scrollBar.Value = Math.Min(scrollBar.Maximum, index - VisibleRowCount + 1);
        }

        private Rectangle ExpanderBounds(TreeNodeAdv node, int top)
        {
            return new Rectangle(node.Level * IndentWidth, top, IndentWidth, rowHeight);
        }

        /// <summary>The bounds of each node control of a row: in its column, or one after the other without
        /// columns. The last control of a column takes the rest of the column.</summary>
        private IEnumerable<NodeControlInfo> Cells(TreeNodeAdv node, int top)
        {
            int indent = (node.Level + 1) * IndentWidth;
            if (!useColumns)
            {
                foreach (var cell in Run(node, top, NodeControls.ToList(), indent, DisplayRectangle.Width))
                    yield return cell;
                yield break;
            }
            int x = 0;
            for (int i = 0; i < Columns.Count; i++)
            {
                var column = Columns[i];
                var controls = NodeControls.Where(c => c.ParentColumn == column).ToList();
                foreach (var cell in Run(node, top, controls, x + (i == 0 ? indent : 0), x + column.Width))
                    yield return cell;
                x += column.Width;
            }
        }

        private IEnumerable<NodeControlInfo> Run(TreeNodeAdv node, int top, List<NodeControl> controls, int x, int right)
        {
            for (int j = 0; j < controls.Count; j++)
            {
                var control = controls[j];
                x += control.LeftMargin;
                int width = j == controls.Count - 1 ? right - x : control.MeasureWidth(node, Font);
                width = Math.Max(0, Math.Min(width, right - x));
                yield return new NodeControlInfo(control, node, new Rectangle(x, top, width, rowHeight));
                x += width;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(BackColor);
            var area = DisplayRectangle;
            for (int i = FirstRow; i < rows.Count; i++)
            {
                int top = RowTop(i);
                if (top > area.Bottom)
                    break;
                var node = rows[i];
                var cells = Cells(node, top).ToList();
                bool selected = node == selectedNode;
                if (selected)
                {
                    var bounds = FullRowSelect || cells.Count == 0
                                     ? new Rectangle(0, top, area.Width, rowHeight)
                                     : Rectangle.FromLTRB(cells.Min(c => c.Bounds.Left), top, cells.Max(c => c.Bounds.Right), top + rowHeight);
                    g.FillRectangle(Focused ? SystemBrushes.Highlight : SystemBrushes.Control, bounds);
                }
                if (!node.IsLeaf && (useColumns ? Columns.Count > 0 : true))
                    DrawExpander(g, node, ExpanderBounds(node, top));
                var foreColor = selected && Focused ? SystemColors.HighlightText : ForeColor;
                foreach (var cell in cells.Where(c => c.Bounds.Width > 0))
                {
                    g.SetClip(cell.Bounds);
                    cell.Control.Draw(node, g, cell.Bounds, Font, foreColor);
                    g.ResetClip();
                }
            }
            if (useColumns)
                DrawHeader(g);
            if (borderStyle == BorderStyle.FixedSingle)
                ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            else if (borderStyle == BorderStyle.Fixed3D)
                ControlPaint.DrawBorder3D(g, ClientRectangle, Border3DStyle.Sunken);
        }

        private void DrawExpander(Graphics g, TreeNodeAdv node, Rectangle bounds)
        {
            var box = new Rectangle(bounds.X + (bounds.Width - 9) / 2, bounds.Y + (bounds.Height - 9) / 2, 8, 8);
            using (var pen = new Pen(LineColor))
            {
                g.FillRectangle(SystemBrushes.Window, box);
                g.DrawRectangle(pen, box);
                int midY = box.Y + 4, midX = box.X + 4;
                g.DrawLine(Pens.Black, box.X + 2, midY, box.Right - 2, midY);
                if (!node.IsExpanded)
                    g.DrawLine(Pens.Black, midX, box.Y + 2, midX, box.Bottom - 2);
            }
        }

        private void DrawHeader(Graphics g)
        {
            int x = 0, height = HeaderHeight;
            g.FillRectangle(SystemBrushes.Control, 0, 0, DisplayRectangle.Width, height);
            const TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
            foreach (var column in Columns)
            {
                var bounds = new Rectangle(x, 0, column.Width, height);
                string text = column.Header + (column.SortOrder == SortOrder.Ascending ? " \u25b2" : column.SortOrder == SortOrder.Descending ? " \u25bc" : "");
                TextRenderer.DrawText(g, text, Font, Rectangle.Inflate(bounds, -3, 0), SystemColors.ControlText, flags);
                g.DrawLine(SystemPens.ControlDark, bounds.Right - 1, 2, bounds.Right - 1, height - 3);
                x += column.Width;
            }
            g.DrawLine(SystemPens.ControlDark, 0, height - 1, DisplayRectangle.Width, height - 1);
        }

        private TreeColumn ColumnEdgeAt(Point p)
        {
            if (!useColumns || p.Y >= HeaderHeight)
                return null;
            int x = 0;
            foreach (var column in Columns)
            {
                x += column.Width;
                if (Math.Abs(p.X - x) <= ResizeMargin)
                    return column;
            }
            return null;
        }

        private TreeColumn ColumnAt(Point p)
        {
            int x = 0;
            foreach (var column in Columns)
            {
                if (p.X >= x && p.X < x + column.Width)
                    return column;
                x += column.Width;
            }
            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            resizing = e.Button == MouseButtons.Left ? ColumnEdgeAt(e.Location) : null;
            if (resizing != null)
            {
                resizeStartX = e.X;
                resizeStartWidth = resizing.Width;
                return;
            }
            var node = GetNodeAt(e.Location);
            if (node == null)
                return;
            if (e.Button == MouseButtons.Left && !node.IsLeaf && ExpanderBounds(node, RowTop(rows.IndexOf(node))).Contains(e.Location))
            {
                Toggle(node);
                return;
            }
            SelectedNode = node;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            resizing = null;
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            var info = GetNodeControlInfoAt(e.Location);
            if (info.Node == null)
                return;
            var args = new TreeNodeAdvMouseEventArgs(e, info);
            NodeMouseClick?.Invoke(this, args);
            var checkBox = info.Control as NodeCheckBox;
            if (!args.Handled && checkBox != null && e.Button == MouseButtons.Left)
            {
                checkBox.Toggle(info.Node);
                Invalidate();
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            var info = GetNodeControlInfoAt(e.Location);
            if (info.Node == null)
                return;
            var args = new TreeNodeAdvMouseEventArgs(e, info);
            NodeMouseDoubleClick?.Invoke(this, args);
            if (!args.Handled && !ExpanderBounds(info.Node, RowTop(rows.IndexOf(info.Node))).Contains(e.Location))
                Toggle(info.Node);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (resizing != null)
            {
                resizing.Width = Math.Max(10, resizeStartWidth + e.X - resizeStartX);
                return;
            }
            if (ColumnEdgeAt(e.Location) != null)
                Cursor.Current = Cursors.VSplit;
            string tip = null;
            if (e.Y < HeaderHeight)
                tip = ColumnAt(e.Location)?.TooltipText;
            else if (ShowNodeToolTips)
            {
                var info = GetNodeControlInfoAt(e.Location);
                if (info.Control != null)
                    tip = DefaultToolTipProvider != null ? DefaultToolTipProvider.GetToolTip(info.Node, info.Control) : (info.Control as NodeTextBox)?.GetLabel(info.Node);
            }
            if (tip != shownToolTip)
            {
                shownToolTip = tip;
                toolTip.SetToolTip(this, tip);
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (scrollBar.Visible)
                scrollBar.Value = Math.Max(0, Math.Min(rows.Count - VisibleRowCount, scrollBar.Value - Math.Sign(e.Delta) * 3));
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateRows();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            int index = selectedNode == null ? -1 : rows.IndexOf(selectedNode);
            switch (e.KeyCode)
            {
                case Keys.Up:
                    if (index > 0)
                        SelectedNode = rows[index - 1];
                    break;
                case Keys.Down:
                    if (index < rows.Count - 1)
                        SelectedNode = rows[index + 1];
                    break;
                case Keys.Left:
                    if (selectedNode != null && selectedNode.IsExpanded)
                        Toggle(selectedNode);
                    else if (selectedNode?.Parent != null && selectedNode.Parent != root)
                        SelectedNode = selectedNode.Parent;
                    break;
                case Keys.Right:
                    if (selectedNode != null && !selectedNode.IsLeaf && !selectedNode.IsExpanded)
                        Toggle(selectedNode);
                    break;
            }
        }

        /// <summary>Incremental search: letters typed within a second of each other select the next row whose
        /// text in a NodeTextBox with IncrementalSearchEnabled starts with them.</summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (char.IsControl(e.KeyChar) || rows.Count == 0)
                return;
            search = (DateTime.Now - lastKey).TotalSeconds < 1 ? search + e.KeyChar : e.KeyChar.ToString();
            lastKey = DateTime.Now;
            var textBoxes = NodeControls.OfType<NodeTextBox>().Where(c => c.IncrementalSearchEnabled).ToList();
            int start = selectedNode == null ? 0 : Math.Max(0, rows.IndexOf(selectedNode) + (search.Length == 1 ? 1 : 0));
            for (int i = 0; i < rows.Count; i++)
            {
                var node = rows[(start + i) % rows.Count];
                if (textBoxes.Any(t => t.GetLabel(node).StartsWith(search, StringComparison.CurrentCultureIgnoreCase)))
                {
                    SelectedNode = node;
                    e.Handled = true;
                    return;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Model = null;
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
