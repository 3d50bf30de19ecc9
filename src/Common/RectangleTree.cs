using System.Collections.Generic;
using System.Drawing;

namespace Zenranix.Modeler.Common
{
    /// <summary>
    /// A generic-purpose tree with bounding rectangles, for quickly mapping
    /// a point to certain nested areas.
    /// </summary>
    public class RectangleTree
    {
        private readonly object obj;
        private Rectangle rectangle;
        /// <summary>
        /// A child is searched only when the point is inside every ancestor's rectangle, so a child
        /// lying outside its parent is never reached.
        /// </summary>
        private readonly List<RectangleTree> children;

        public RectangleTree(object obj, Rectangle rectangle)
        {
            this.obj = obj;
            this.rectangle = rectangle;
            this.children = new List<RectangleTree>();
        }

        public object Object
        {
            get { return obj; }
        }

        public Rectangle Rectangle
        {
            get { return rectangle; }
        }

        public List<RectangleTree> Children
        {
            get { return children; }
        }

        /// <summary>
        /// Returns a list of all the <c>RectangleTree</c> in <c>this</c>
        /// containing the point, ordered by increasing nesting depth.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public List<RectangleTree> GetAllAt(Point point)
        {
            var result = new List<RectangleTree>();
            if (rectangle.Contains(point))
            {
                GetAllAt(point, result);
            }
            return result;
        }

        /// <summary>
        /// Precondition: the point lies in this rectangle. Only the first child containing the
        /// point is followed, so among overlapping siblings the earliest in Children wins.
        /// </summary>
        private void GetAllAt(Point point, List<RectangleTree> result)
        {
            result.Add(this);
            foreach (var child in children)
            {
                if (child.Rectangle.Contains(point))
                {
                    child.GetAllAt(point, result);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the most deeply nested <c>RectangleTree</c> in <c>this</c> containing the point.
        /// Returns <c>null</c> if not a single <c>RectangleTree</c> contains the point.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public RectangleTree GetInnermostAt(Point point)
        {
            var allAt = GetAllAt(point);
            // The last entry is the deepest one, because each level is appended after its parent.
            return allAt.Count == 0 ? null : allAt[allAt.Count - 1];
        }
    }
}
