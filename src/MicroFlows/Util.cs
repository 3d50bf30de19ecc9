using System;
using System.Drawing;

namespace Zenranix.Modeler.MicroFlows
{
	/// <summary>
	/// Geometry for the microflow (and domain model) canvas: the snap grid, rectangles around a middle
	/// point and lengths that must look the same at every zoom level.
	/// </summary>
	public static class Util
	{
		/// <summary>
		/// The distance between grid points; object sizes (80x60, 60x40, 50x50, ...) are multiples of
		/// twice this, so an object snapped by its middle point also has its edges on the grid.
		/// </summary>
		public const int GridSize = 5;

		public static Point GetMiddlePoint(Rectangle rectangle)
		{
			return new Point(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2);
		}

		/// <summary>
		/// The rectangle of the given size centred on the middle point.
		/// </summary>
		public static Rectangle GetRectangle(this Point middlePoint, Size size)
		{
			return new Rectangle(middlePoint.X - size.Width / 2, middlePoint.Y - size.Height / 2, size.Width, size.Height);
		}

		/// <summary>
		/// The rectangle spanned by two corners, in whichever order they were given (a drag selection
		/// can go any way from its start).
		/// </summary>
		public static Rectangle GetRectangle(Point corner1, Point corner2)
		{
			return Rectangle.FromLTRB(
				Math.Min(corner1.X, corner2.X), Math.Min(corner1.Y, corner2.Y),
				Math.Max(corner1.X, corner2.X), Math.Max(corner1.Y, corner2.Y));
		}

		public static double Distance(Point p1, Point p2)
		{
			double dx = p1.X - p2.X;
			double dy = p1.Y - p2.Y;
			return Math.Sqrt(dx * dx + dy * dy);
		}

		/// <summary>
		/// The length in canvas units that shows as <paramref name="length"/> pixels at the given zoom.
		/// </summary>
		public static int UnZoomLength(int zoomPercentage, int length)
		{
			return zoomPercentage <= 0 ? length : length * 100 / zoomPercentage;
		}

		/// <summary>
		/// The nearest grid point.
		/// </summary>
		public static Point SnapToGrid(Point point)
		{
			return new Point(Snap(point.X, GridSize), Snap(point.Y, GridSize));
		}

		/// <summary>
		/// The nearest multiple of twice the grid size, so half of it (from the middle point) is on the grid.
		/// </summary>
		public static int SnapToTwiceGrid(int length)
		{
			return Snap(length, 2 * GridSize);
		}

		/// <summary>
		/// The largest multiple of twice the grid size that is not larger than the length.
		/// </summary>
		public static int DecreaseToTwiceGrid(int length)
		{
			var step = 2 * GridSize;
			return (int)Math.Floor((double)length / step) * step;
		}

		private static int Snap(int value, int step)
		{
			return (int)Math.Round((double)value / step, MidpointRounding.AwayFromZero) * step;
		}
	}
}
