/*
 * Holds the state that ArrowPainter reads to draw and hit-test one arrow: its endpoints, whether
 * it is selected, an optional image, and an untyped Object by which ArrowViewCollection finds the
 * view. A new view starts unselected and with no image.
 */
using System.Drawing;

namespace Zenranix.Modeler.Common
{
	public class ArrowView
	{
		private object obj;
		private Point startPoint, endPoint;
		private bool isSelected;
		private Image image;

		public ArrowView(object obj, Point startPoint, Point endPoint)
		{
			this.obj = obj;
			this.startPoint = startPoint;
			this.endPoint = endPoint;
			isSelected = false;
			image = null;
		}

		public object Object
		{
			get { return obj; }
			set { obj = value; }
		}

		public Point StartPoint
		{
			get { return startPoint; }
			set { startPoint = value; }
		}

		public Point EndPoint
		{
			get { return endPoint; }
			set { endPoint = value; }
		}

		public bool IsSelected
		{
			get { return isSelected; }
			set { isSelected = value; }
		}

		public Image Image
		{
			get { return image; }
			set { image = value; }
		}
	}
}
