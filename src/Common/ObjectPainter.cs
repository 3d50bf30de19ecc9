/*
 * Lays out, draws and hit-tests object boxes: a rounded box with a name header, followed by groups
 * of one-line items, each group under a divider. Init must run first, because DrawObject,
 * CalculateHeight and FindObjectAt all read the pens, font and line metrics it stores in static
 * fields. DrawObject and FindObjectAt step down the box with the same lineHeight and padding
 * arithmetic, so a layout change in one must be matched in the other.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
	public static class ObjectPainter
	{
		private const int PADDING_X = 5;
		private const int PADDING_Y = 5;
		private const int DOT_PADDING = 4;

		private static Brush textBrush;
		private static Font font;
		private static Pen unselectedLinePen;
		private static Pen selectedLinePen;
		private static int lineHeight;
		private static int ascent;
		private static int descent;
		private static int leading;
		
		private static StringFormat headerTextFormat;
		private static StringFormat textFormat;

		public static void Init()
		{
			unselectedLinePen = new Pen(Color.Black, 1);
			selectedLinePen = new Pen(Brushes.Orange, 2);
			textBrush = new SolidBrush(Color.Black);
			font = GraphicsUtil.GetFont("Verdana", 8);

			// Metrics are in pixels, truncated to int. Ascent and descent are scaled from design
			// units to the font size, and leading is what is left of the line height; item images
			// are centred at leading + ascent / 2.
			lineHeight = (int)font.GetHeight();
			ascent = (int)(font.FontFamily.GetCellAscent(font.Style) * font.Size / font.FontFamily.GetEmHeight(font.Style));
			descent = (int)(font.FontFamily.GetCellDescent(font.Style) * font.Size / font.FontFamily.GetEmHeight(font.Style));
			leading = lineHeight - ascent - descent;

			headerTextFormat = new StringFormat();
			headerTextFormat.Trimming = StringTrimming.EllipsisCharacter;
			// NoWrap with ellipsis trimming keeps each header and item on one line, cut with an
			// ellipsis when the text is wider than its layout rectangle.
			headerTextFormat.FormatFlags = headerTextFormat.FormatFlags | StringFormatFlags.NoWrap;
			textFormat = new StringFormat();
			textFormat.Trimming = StringTrimming.EllipsisCharacter;
			textFormat.FormatFlags = textFormat.FormatFlags | StringFormatFlags.NoWrap;
		}

		internal static GraphicsPath CreatePath(Rectangle rect)
		{
			GraphicsPath path = new GraphicsPath();
			// Corners are 14-pixel arcs, radius 7, added clockwise from the top-left. GraphicsPath
			// joins each arc to the one before it with a straight edge, and the final line runs up
			// the left side.
			path.AddArc(rect.X, rect.Y, 14, 14, 180, 90);
			path.AddArc(rect.Right - 14, rect.Y, 14, 14, 270, 90);
			path.AddArc(rect.Right - 14, rect.Bottom - 14, 14, 14, 0, 90);
			path.AddArc(rect.X, rect.Bottom - 14, 14, 14, 90, 90);
			path.AddLine(rect.X, rect.Bottom - 14, rect.X, rect.Y + 7);

			return path;
		}

		public static void DrawObject(Graphics graphics, ObjectView view)
		{
			int left = view.Location.X, top = view.Location.Y;
			
			Pen linePen = view.IsSelected ? selectedLinePen : unselectedLinePen;

			// The bounds are stored on the view before drawing, so the view records where it was
			// last drawn.
			view.Rectangle = new Rectangle(left, top, view.Width, CalculateHeight(view));

			Brush fillBrush = new LinearGradientBrush(view.Rectangle, view.BackgroundColorTop, view.BackgroundColorBottom, LinearGradientMode.Vertical);
			GraphicsPath path = CreatePath(view.Rectangle);
			graphics.FillPath(fillBrush, path);
			graphics.DrawPath(linePen, path);

			// Header text starts 5 pixels in, with 5 pixels kept free on each side. A right image
			// also narrows the width by its own width plus 5.
			int headerMaxWidth = view.Width - 10;
			int headerLeft = left + PADDING_X;
			if (view.LeftImage != null)
			{
				Point headerLeftImagePoint = new Point(left + 5, top + lineHeight - view.LeftImage.Height / 2);
				graphics.DrawImage(view.LeftImage, new Rectangle(headerLeftImagePoint, view.LeftImage.Size));
				headerLeft += view.LeftImage.Width + 5;
			}
			if (view.RightImage != null)
			{
				Point headerRightImagePoint = new Point(left + view.Width - 5 - view.RightImage.Width, top + lineHeight - view.RightImage.Height / 2);
				graphics.DrawImage(view.RightImage, new Rectangle(headerRightImagePoint, view.RightImage.Size));
				headerMaxWidth -= view.RightImage.Width + 5;
			}

			
			top += PADDING_Y;
			graphics.DrawString(view.Name, font, textBrush, new RectangleF(headerLeft, top, headerMaxWidth, 2 * lineHeight), headerTextFormat);

			top += lineHeight;
			foreach (ObjectItemGroup group in view.Groups)
			{
				// Each group adds 5 pixels, a full-width divider, then 5 more before its first
				// item; FindObjectAt counts the same spacing.
				top += PADDING_Y;

				graphics.DrawLine(linePen, left, top, left + view.Width, top);

				top += PADDING_Y;
				foreach (ObjectItem item in group.Items)
				{
					int itemLeft = left + PADDING_X;
					int itemMaxWidth = view.Width - 10;
					if (item.LeftImage != null)
					{
						Point leftImagePoint = new Point(left + PADDING_X, top + leading + ascent / 2 - item.LeftImage.Height / 2);
						graphics.DrawImage(item.LeftImage, new Rectangle(leftImagePoint, item.LeftImage.Size));
						itemLeft += item.LeftImage.Width + DOT_PADDING;
						itemMaxWidth -= item.LeftImage.Width + DOT_PADDING;
					}
					if (item.RightImage != null)
					{
						Point rightImagePoint = new Point(left + view.Width - PADDING_X - item.RightImage.Width, top + leading + ascent / 2 - item.RightImage.Height / 2);
						graphics.DrawImage(item.RightImage, new Rectangle(rightImagePoint, item.RightImage.Size));
						itemMaxWidth -= item.RightImage.Width + DOT_PADDING;
					}

					using (Brush brush = new SolidBrush(item.Color))
					{
						graphics.DrawString(item.Text, font, brush, new RectangleF(itemLeft, top, itemMaxWidth, 2 * lineHeight), textFormat);
					}
					// A selected item is outlined across the full box width, one line plus one
					// pixel tall.
					if (item.IsSelected)
					{
						graphics.DrawRectangle(selectedLinePen, left, top, view.Width, lineHeight + 1);
					}
					
					top += lineHeight;
				}
			}
		}

		public static int CalculateHeight(ObjectView view)
		{
			// Counting starts at 1 for the header line, with a floor of 4 lines, and the header
			// plus each group adds 10 pixels of padding. Groups of 3 and 2 items give 6 lines and
			// 3 sections: 6 * lineHeight + 30. A view with no groups gives 4 * lineHeight + 10.
			int itemCount = 1;
			foreach (ObjectItemGroup group in view.Groups)
			{
				itemCount += group.Items.Count;
			}
			itemCount = Math.Max(4, itemCount);
			int groupCount = view.Groups.Count + 1;
			return itemCount * lineHeight + 2 * groupCount * PADDING_Y;
		}

		#region Hit-testing

		public static ObjectFindResult FindObjectAt(Point location, ObjectViewCollection views)
		{
			for (int i = views.Count - 1; i >= 0; i--)
			{
				ObjectView view = views[i];
				Rectangle objectRectangle = new Rectangle(view.Location, new Size(view.Width, CalculateHeight(view)));
				if (objectRectangle.Contains(location))
				{
					// Measured from the first item's top: one header line plus 5 header padding
					// plus the first group's 5 before and 5 after its divider. Each later group
					// adds 10 more at the end of the loop.
					int top = view.Location.Y + lineHeight + (PADDING_Y * 3); // +3 padding since we have one header
					foreach (ObjectItemGroup itemGroup in view.Groups)
					{
						foreach (ObjectItem item in itemGroup.Items)
						{
							Rectangle itemRectangle = new Rectangle(view.Location.X, top, view.Width, lineHeight);
							if (itemRectangle != Rectangle.Empty && itemRectangle.Contains(location))
							{
								return new ObjectFindResult(view.Object, item.Item);
							}
							top += lineHeight;
						}
						top += PADDING_X * 2;
					}
					// The point is inside the box but on no item line, for example on the header,
					// so Item is null; a point in no box returns null.
					return new ObjectFindResult(view.Object, null);
				}
			}
			return null;
		}

		#endregion
	}
}
