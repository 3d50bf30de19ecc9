using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Utility.Trees;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// The dialog that picks an object from a tree of nodes. Only nodes whose object is a T (and
    /// passes canSelect, when given) can be chosen. "None" chooses no object on purpose, "New"
    /// makes an object at the selected place through createNew.
    /// </summary>
    public static class GeneralSelector
    {
        /// <summary>
        /// An option holding the chosen object (null for "None"); empty when the dialog was
        /// cancelled.
        /// </summary>
        public static Option<T> Select<T>(string title, IList<Node> nodes, bool rootIsSorted, object initialSelection, bool allowNone,
            Func<IEnumerable<Node>, T> createNew = null)
        {
            var result = OldSelect(title, nodes, rootIsSorted, initialSelection, allowNone, createNew);
            return result.Successful ? new Option<T>(result.Value) : Option<T>.None;
        }

        /// <summary>
        /// A successful result with the chosen object (null for "None"), or a cancelled one.
        /// </summary>
        /// <param name="rootIsSorted">The root nodes are shown sorted by text.</param>
        /// <param name="initialSelection">The object selected when the dialog opens, when it is in the tree.</param>
        /// <param name="appendNoneOption">A "None" button chooses no object.</param>
        /// <param name="createNew">A "New" button makes the object, given the path to the selected node; null keeps the dialog open.</param>
        /// <param name="canSelect">Which objects of type T can be chosen; all when null.</param>
        /// <param name="expandAll">Every node that is made already is expanded (lazy nodes stay closed, their trees can go on without end).</param>
        /// <param name="defaultSelection">Objects whose nodes are expanded when the initial selection is not in the tree; the first one found is selected.</param>
        public static Result<T> OldSelect<T>(string title, IList<Node> nodes, bool rootIsSorted = false, object initialSelection = null,
            bool appendNoneOption = false, Func<IEnumerable<Node>, T> createNew = null, Func<T, bool> canSelect = null,
            bool expandAll = false, IEnumerable<object> defaultSelection = null)
        {
            Func<object, bool> selectable = obj => obj is T && (canSelect == null || canSelect((T)obj));
            Func<IEnumerable<Node>, object> create = null;
            if (createNew != null)
                create = path => createNew(path);

            using (var form = new SelectorForm(title, nodes, rootIsSorted, selectable, appendNoneOption, create))
            {
                if (expandAll)
                    form.ExpandMadeNodes();
                bool selected = form.SelectIfMade(initialSelection);
                if (!selected)
                {
                    foreach (var obj in defaultSelection ?? Enumerable.Empty<object>())
                    {
                        form.ExpandIfMade(obj);
                        selected = selected || form.SelectIfMade(obj);
                    }
                }

                switch (form.ShowDialog())
                {
                    case DialogResult.OK:
                        return Result.Success((T)form.Chosen);
                    case DialogResult.Ignore:
                        return Result.Success(default(T));
                    default:
                        return Result.Cancel<T>();
                }
            }
        }

        /// <summary>
        /// True when a node of the object is among the nodes made so far (lazy nodes are not
        /// opened for it, so a search never runs through an endless tree).
        /// </summary>
        private static bool IsMade(IEnumerable<Node> nodes, object obj)
        {
            return obj != null && nodes.Any(node => Equals(node.Object, obj) || (!node.IsLazy && IsMade(node.GetChildren(), obj)));
        }

        private class SelectorForm : ModelerForm
        {
            private readonly IList<Node> nodes;
            private readonly Func<object, bool> selectable;
            private readonly Func<IEnumerable<Node>, object> createNew;
            private readonly Tree tree;
            private readonly Button btnOK;

            public SelectorForm(string title, IList<Node> nodes, bool rootIsSorted, Func<object, bool> selectable, bool allowNone,
                Func<IEnumerable<Node>, object> createNew)
            {
                this.nodes = nodes;
                this.selectable = selectable;
                this.createNew = createNew;

                Text = title;
                ClientSize = new Size(400, 480);
                MinimumSize = new Size(300, 300);
                MinimizeBox = false;
                MaximizeBox = false;

                tree = new Tree { Dock = DockStyle.Fill, RootIsSorted = rootIsSorted };
                tree.BuildTree(nodes);
                tree.SelectionChanged += obj => UpdateButtons();
                tree.NodeActivated += node =>
                {
                    if (selectable(node.Object))
                        Choose(DialogResult.OK, node.Object);
                };

                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(3) };
                var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                buttons.Controls.Add(btnCancel);
                if (allowNone)
                {
                    var btnNone = new Button { Text = "None" };
                    btnNone.Click += (s, e) => Choose(DialogResult.Ignore, null);
                    buttons.Controls.Add(btnNone);
                }
                btnOK = new Button { Text = "OK" };
                btnOK.Click += (s, e) => Choose(DialogResult.OK, tree.SelectedObject);
                buttons.Controls.Add(btnOK);
                if (createNew != null)
                {
                    var btnNew = new Button { Text = "New" };
                    btnNew.Click += (s, e) => CreateNew();
                    buttons.Controls.Add(btnNew);
                }

                Controls.Add(tree);
                Controls.Add(buttons);
                AcceptButton = btnOK;
                CancelButton = btnCancel;
                UpdateButtons();
            }

            /// <summary>The chosen object; null for "None".</summary>
            public object Chosen { get; private set; }

            public bool SelectIfMade(object obj)
            {
                if (!IsMade(nodes, obj))
                    return false;
                tree.SelectedObject = obj;
                return true;
            }

            public void ExpandIfMade(object obj)
            {
                if (IsMade(nodes, obj))
                    tree.ExpandNodeOf(obj);
            }

            public void ExpandMadeNodes()
            {
                var treeNodes = new Stack<TreeNode>(tree.TreeView.Nodes.Cast<TreeNode>());
                while (treeNodes.Count > 0)
                {
                    var treeNode = treeNodes.Pop();
                    var node = treeNode.Tag as Node;
                    if (node == null || node.IsLazy)
                        continue;
                    treeNode.Expand();
                    foreach (TreeNode child in treeNode.Nodes)
                        treeNodes.Push(child);
                }
            }

            private void UpdateButtons()
            {
                btnOK.Enabled = selectable(tree.SelectedObject);
            }

            /// <summary>
            /// The new object is chosen when it is made; without one (e.g. no place selected) the
            /// dialog stays open.
            /// </summary>
            private void CreateNew()
            {
                var created = createNew(tree.GetSelectedNodePath());
                if (created != null)
                    Choose(DialogResult.OK, created);
            }

            private void Choose(DialogResult result, object obj)
            {
                Chosen = obj;
                DialogResult = result;
                Close();
            }
        }
    }
}
