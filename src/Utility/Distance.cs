using System;
using System.Drawing;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// Distances on the canvas, used to find what lies under the mouse.
    /// </summary>
    public static class Distance
    {
        public static float ToPoint(Point from, Point to)
        {
            float dx = to.X - from.X;
            float dy = to.Y - from.Y;
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// The distance from the point to the nearest point of the line segment from start to end.
        /// </summary>
        public static float ToLine(Point point, Point start, Point end)
        {
            float dx = end.X - start.X;
            float dy = end.Y - start.Y;
            float lengthSquared = dx * dx + dy * dy;
            if (lengthSquared == 0)
                return ToPoint(point, start);
            float t = ((point.X - start.X) * dx + (point.Y - start.Y) * dy) / lengthSquared;
            t = Math.Max(0, Math.Min(1, t));
            float nearestX = start.X + t * dx;
            float nearestY = start.Y + t * dy;
            float ex = point.X - nearestX;
            float ey = point.Y - nearestY;
            return (float)Math.Sqrt(ex * ex + ey * ey);
        }
    }
}
