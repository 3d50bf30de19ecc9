/*
 * Draws arrows and finds the one under a point, using one ArrowRenderer that the static
 * constructor sets up once for all calls. Paint sends each ArrowView in a collection to
 * DrawArrowView. Each shorter DrawArrow overload fills in a default and calls the next one, until
 * the seven-argument overload builds the pen and draws. FindArrowAt searches the same collection
 * in reverse.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.ArrowRenderer;

namespace Zenranix.Modeler.Common
{
	public static class ArrowPainter
	{
		/// <summary>
		/// Shared by every call, so the settings made in the static constructor apply to every
		/// arrow drawn here.
		/// </summary>
		private static readonly ArrowRenderer arrowRenderer;

		static ArrowPainter()
		{
			arrowRenderer = new ArrowRenderer(8.0F);
			arrowRenderer.SetThetaInDegrees(60.0F);
		}

		public static void Paint(Graphics graphics, ArrowViewCollection arrows)
		{
			// Antialiasing is set on the caller's Graphics and stays set after Paint returns.
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			foreach (ArrowView arrow in arrows)
			{
				DrawArrowView(graphics, arrow);
			}
		}

		public static void DrawArrowView(Graphics graphics, ArrowView arrow)
		{
			// Arrow views are always drawn solid, with closedArrow passed as true, and with their
			// own image if they have one.
			DrawArrow(graphics, arrow.StartPoint, arrow.EndPoint, arrow.IsSelected, false, true, arrow.Image);
		}

		public static void DrawArrow(Graphics graphics, Point @from, Point to)
		{
			DrawArrow(graphics, @from, to, false);
		}

		public static void DrawArrow(Graphics graphics, Point @from, Point to, bool isSelected)
		{
			DrawArrow(graphics, @from, to, isSelected, false);
		}

		public static void DrawArrow(Graphics graphics, Point @from, Point to, bool isSelected, bool dashed)
		{
			DrawArrow(graphics, @from, to, isSelected, dashed, true);
		}

		public static void DrawArrow(Graphics graphics, Point @from, Point to, bool isSelected, bool dashed, bool closedArrow)
		{
			DrawArrow(graphics, @from, to, isSelected, dashed, closedArrow, null);
		}

		public static void DrawArrow(Graphics graphics, Point @from, Point to, bool isSelected, bool dashed, bool closedArrow, Image image)
		{
			// Selected arrows get a 2-pixel pen and others a 1-pixel pen; the dashed pattern is 4
			// on and 4 off.
			Pen pen = new Pen(Color.Black, isSelected ? 2: 1);
			if (dashed)
			{
				pen.DashStyle = DashStyle.Custom;
				pen.DashPattern = new[] { 4.0f, 4.0f };
			}
			arrowRenderer.DrawArrow(graphics, pen, Brushes.Black, closedArrow, @from, to);
			if (image != null)
			{
				// The anchor is one quarter of the way from start to end. From (0,0) to (100,40)
				// it is (25,10), and a 20x10 image is then drawn at (15,5) so that it is centred
				// on the anchor.
				Point middle = new Point((3 * @from.X + to.X) / 4, (3 * @from.Y + to.Y) / 4);
				Point point = new Point(middle.X - (image.Width / 2), middle.Y - (image.Height / 2));
				graphics.DrawImage(image, point);
			}
		}

		#region Hit-testing

		public static ArrowView FindArrowAt(Point location, ArrowViewCollection arrows)
		{
			ArrowView result = null;
			// Scans from the end, so the arrow painted last, which lies on top, is found first.
			// The result is null when no arrow is under 5 away by Distance.ToLine.
			for (int i = arrows.Count - 1; i>=0; i--)
			{
				if (Modeler.Utility.Distance.ToLine(location, arrows[i].StartPoint, arrows[i].EndPoint) < 5)
				{
					result = arrows[i];
					break;
				}
			}
			return result;
		}

		#endregion
	}
}
