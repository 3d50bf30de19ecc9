using System;
using System.Collections.Generic;
using System.Drawing;

namespace Zenranix.Modeler.Utility
{
    public static class DrawUtil
    {
        /// <summary>
        /// The rectangle with the two points as opposite corners, whichever way it was dragged.
        /// </summary>
        public static Rectangle GetRectangle(Point a, Point b)
        {
            return Rectangle.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
        }

        /// <summary>
        /// The bounds of all rectangles; empty when there are none.
        /// </summary>
        public static Rectangle CalculateDimensions(IEnumerable<Rectangle> rectangles)
        {
            Rectangle bounds = Rectangle.Empty;
            bool any = false;
            foreach (Rectangle rectangle in rectangles)
            {
                bounds = any ? Rectangle.Union(bounds, rectangle) : rectangle;
                any = true;
            }
            return bounds;
        }
    }
}
