using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Zenranix.Modeler.Utility.Trees
{
    /// <summary>
    /// A node of a Tree: the object it stands for, its text and image, and its children. The
    /// children can be given up front or made lazily, when the node is first expanded or asked for
    /// them. The project explorer's nodes are subclasses.
    /// </summary>
    public class Node
    {
        private readonly List<Node> children = new List<Node>();
        private Func<IEnumerable<Node>> lazyChildren;

        /// <param name="obj">The object the node stands for; Tree.SelectedObject finds nodes by it.</param>
        /// <param name="text">The node's text.</param>
        /// <param name="image">The node's image, or null.</param>
        /// <param name="draggable">The node's object can be dragged out of the tree.</param>
        /// <param name="initiallyExpanded">The node is expanded when the tree is built.</param>
        /// <param name="statusImage">A small image drawn over the node's image (a version control status), or null.</param>
        /// <param name="searchable">A selector's search looks at this node and its children.</param>
        public Node(object obj, string text, Image image, bool draggable = false, bool initiallyExpanded = false,
            Image statusImage = null, bool searchable = false)
        {
            Object = obj;
            Text = text;
            Image = image;
            Draggable = draggable;
            InitiallyExpanded = initiallyExpanded;
            StatusImage = statusImage;
            Searchable = searchable;
        }

        public object Object { get; }
        public string Text { get; set; }
        public Image Image { get; set; }
        public Image StatusImage { get; set; }
        public bool Draggable { get; set; }
        public bool InitiallyExpanded { get; set; }
        public bool Searchable { get; set; }
        public Node Parent { get; private set; }

        public void Add(Node child)
        {
            MakeChildren();
            child.Parent = this;
            children.Add(child);
        }

        public void AddRange(IEnumerable<Node> nodes)
        {
            foreach (var node in nodes.ToList())
                Add(node);
        }

        /// <summary>The children are made by getChildren when they are first needed.</summary>
        public void MakeLazy(Func<IEnumerable<Node>> getChildren)
        {
            lazyChildren = getChildren;
        }

        /// <summary>True while the children are still to be made.</summary>
        public bool IsLazy
        {
            get { return lazyChildren != null; }
        }

        public List<Node> GetChildren()
        {
            MakeChildren();
            return children.ToList();
        }

        private void MakeChildren()
        {
            if (lazyChildren == null)
                return;
            var getChildren = lazyChildren;
            lazyChildren = null;
            foreach (var child in getChildren() ?? Enumerable.Empty<Node>())
            {
                child.Parent = this;
                children.Add(child);
            }
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
