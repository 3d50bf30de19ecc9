using System;
using System.Drawing;
using System.Globalization;

namespace Zenranix.Modeler.Utility
{
    public static class MathUtil
    {
        /// <summary>
        /// Whether the value lies between start and end, both included.
        /// </summary>
        public static bool IsWithin<T>(T start, T value, T end) where T : IComparable<T>
        {
            return start.CompareTo(value) <= 0 && value.CompareTo(end) <= 0;
        }
    }

    public static class DoubleUtil
    {
        /// <summary>
        /// Number formats that do not depend on the user's regional settings (a dot as decimal separator).
        /// </summary>
        public static NumberFormatInfo InvariantNumberFormatInfo
        {
            get { return NumberFormatInfo.InvariantInfo; }
        }
    }

    public static class RectangleUtil
    {
        public static Point GetMiddlePoint(this Rectangle rectangle)
        {
            return new Point(rectangle.Left + rectangle.Width / 2, rectangle.Top + rectangle.Height / 2);
        }
    }

    public static class ColorUtil
    {
        /// <summary>
        /// The color the fraction of the way from this color to the other (0 gives this color, 1 the other).
        /// </summary>
        public static Color Lerp(this Color color, Color other, float fraction)
        {
            return Color.FromArgb(
                Lerp(color.A, other.A, fraction),
                Lerp(color.R, other.R, fraction),
                Lerp(color.G, other.G, fraction),
                Lerp(color.B, other.B, fraction));
        }

        private static int Lerp(int from, int to, float fraction)
        {
            return (int)Math.Round(from + (to - from) * fraction);
        }
    }
}
