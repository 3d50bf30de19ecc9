using System;
using System.Drawing;

namespace Zenranix.Modeler.Utility.ArrowRenderer
{
    /// <summary>
    /// Draws lines and curves that end in an arrowhead. Width is the length of the head's sides,
    /// theta the angle between them. A closed head is a triangle filled with the brush; an open
    /// head is two lines.
    /// </summary>
    public class ArrowRenderer
    {
        private float theta = (float)(Math.PI / 4);

        public ArrowRenderer() : this(15f)
        {
        }

        public ArrowRenderer(float width)
        {
            Width = width;
        }

        public float Width { get; set; }

        public void SetThetaInDegrees(float degrees)
        {
            theta = (float)(degrees * Math.PI / 180.0);
        }

        /// <summary>A straight line from from to to, with the head at to.</summary>
        public void DrawArrow(Graphics graphics, Pen pen, Brush brush, bool closed, Point from, Point to)
        {
            var head = GetHead(to, new PointF(to.X - from.X, to.Y - from.Y));
            if (head == null)
                return;
            graphics.DrawLine(pen, from, closed ? Point.Round(head.Base) : to);
            DrawHead(graphics, pen, brush, closed, to, head);
        }

        /// <summary>
        /// A Bézier curve from origin to destination with the two control points; the head at
        /// destination points along the end of the curve.
        /// </summary>
        public void DrawArrowOnCurve(Graphics graphics, Pen pen, Brush brush, bool closed,
            Point origin, Point destination, Point originControl, Point destinationControl)
        {
            graphics.DrawBezier(pen, origin, originControl, destinationControl, destination);
            Point before = destinationControl != destination ? destinationControl
                : originControl != destination ? originControl : origin;
            var head = GetHead(destination, new PointF(destination.X - before.X, destination.Y - before.Y));
            if (head != null)
                DrawHead(graphics, pen, brush, closed, destination, head);
        }

        private void DrawHead(Graphics graphics, Pen pen, Brush brush, bool closed, Point tip, Head head)
        {
            if (closed)
            {
                var triangle = new[] { (PointF)tip, head.Left, head.Right };
                graphics.FillPolygon(brush, triangle);
                graphics.DrawPolygon(pen, triangle);
            }
            else
            {
                graphics.DrawLine(pen, tip, head.Left);
                graphics.DrawLine(pen, tip, head.Right);
            }
        }

        /// <summary>The corners of a head at tip for a shaft in the given direction; null for a zero-length shaft.</summary>
        private Head GetHead(Point tip, PointF direction)
        {
            var length = Math.Sqrt(direction.X * direction.X + direction.Y * direction.Y);
            if (length < 1e-6)
                return null;
            var angle = Math.Atan2(direction.Y, direction.X);
            var half = theta / 2;
            var left = new PointF(
                (float)(tip.X - Width * Math.Cos(angle - half)),
                (float)(tip.Y - Width * Math.Sin(angle - half)));
            var right = new PointF(
                (float)(tip.X - Width * Math.Cos(angle + half)),
                (float)(tip.Y - Width * Math.Sin(angle + half)));
            return new Head
            {
                Left = left,
                Right = right,
                Base = new PointF((left.X + right.X) / 2, (left.Y + right.Y) / 2)
            };
        }

        private class Head
        {
            public PointF Left;
            public PointF Right;
            public PointF Base;
        }
    }
}
