// Stand-in written for this project for the tree model side of the Aga tree-grid control (Aga.Controls.Tree):
// ITreeModel, TreeModelBase, TreePath and TreePathEventArgs, with what the program's tree models use.
using System;
using System.Collections;
using System.Linq;

namespace Aga.Controls.Tree
{
    /// <summary>The data behind a TreeViewAdv: the children of a path, whether a path is a leaf, and a signal
    /// that the children under a path have changed.</summary>
    public interface ITreeModel
    {
        IEnumerable GetChildren(TreePath treePath);

        bool IsLeaf(TreePath treePath);

        event EventHandler<TreePathEventArgs> StructureChanged;
    }

    public abstract class TreeModelBase : ITreeModel
    {
        public abstract IEnumerable GetChildren(TreePath treePath);

        public abstract bool IsLeaf(TreePath treePath);

        public event EventHandler<TreePathEventArgs> StructureChanged;

        /// <summary>Tells the trees showing this model to read the children under args.Path again (the whole tree
        /// for an empty path).</summary>
        protected void OnStructureChanged(TreePathEventArgs args)
        {
            StructureChanged?.Invoke(this, args);
        }
    }

    /// <summary>The model objects from the top of the tree down to one node; empty for the (invisible) root.</summary>
    public class TreePath
    {
        internal TreePath()
        {
            FullPath = new object[0];
        }

        internal TreePath(TreePath parent, object node)
        {
            FullPath = parent.FullPath.Concat(new[] { node }).ToArray();
        }

        public object[] FullPath { get; private set; }

        public object LastNode
        {
            get { return FullPath.Length == 0 ? null : FullPath[FullPath.Length - 1]; }
        }

        public bool IsEmpty()
        {
            return FullPath.Length == 0;
        }
    }

    public class TreePathEventArgs : EventArgs
    {
        public TreePathEventArgs() : this(new TreePath())
        {
        }

        public TreePathEventArgs(TreePath path)
        {
            Path = path;
        }

        public TreePath Path { get; private set; }
    }
}
