/*
 * Describes what ObjectPainter draws for one box. ObjectView holds the position, width, name,
 * colours, header images and ordered item groups. Each ObjectItem is one line of text with its
 * colour, images and selection flag, and ObjectFindResult reports what a hit test found. Object on
 * the view and Item on each item are untyped keys that are handed back through ObjectFindResult.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Zenranix.Modeler.Common
{
	public class ObjectView
	{
		/// <summary>
		/// Rectangle.Empty until ObjectPainter.DrawObject sets it to the drawn bounds.
		/// </summary>
		private Rectangle rectangle = Rectangle.Empty;
		private Color backgroundColorTop;
		private Color backgroundColorBottom;
		private Point location;
		private bool isSelected;
		private Image leftImage;
		private Image rightImage;
		
		/// <summary>
		/// Created once in the constructor; callers add groups to this list, and its order is the
		/// top-to-bottom drawing order.
		/// </summary>
		private readonly List<ObjectItemGroup> groups;

		/// <summary>
		/// Defaults to a vertical gradient from white at the top to light gray at the bottom.
		/// </summary>
		public ObjectView(object obj, string name, int width) 
			: this(obj, name, width, Color.White, Color.LightGray)
		{
		}

		public ObjectView(object obj, string name, int width, Color backgroundColorTop, Color backgroundColorBottom)
		{
			Object = obj;
			Name = name;
			Width = width;
			this.backgroundColorTop = backgroundColorTop;
			this.backgroundColorBottom = backgroundColorBottom;
			location = Point.Empty;
			isSelected = false;
			leftImage = null;
			rightImage = null;
			groups = new List<ObjectItemGroup>();
		}

		/// <summary>
		/// The key that ObjectViewCollection compares with Object.Equals when finding this view by
		/// object.
		/// </summary>
		public object Object { get; private set; }

		public string Name { get; private set; }

		public int Width { get; private set; }
		
		public Color BackgroundColorTop
		{
			get { return backgroundColorTop; }
			set { backgroundColorTop = value; }
		}

		public Color BackgroundColorBottom
		{
			get { return backgroundColorBottom; }
			set { backgroundColorBottom = value; }
		}

		public Point Location
		{
			get { return location; }
			set { location = value; }
		}

		public bool IsSelected
		{
			get { return isSelected; }
			set { isSelected = value; }
		}

		public Image LeftImage
		{
			get { return leftImage; }
			set { leftImage = value; }
		}

		public Image RightImage
		{
			get { return rightImage; }
			set { rightImage = value; }
		}

		public List<ObjectItemGroup> Groups
		{
			get { return groups; }
		}

		internal Rectangle Rectangle
		{
			get { return rectangle; }
			set { rectangle = value; }
		}
	}

	public class ObjectItemGroup
	{
		private readonly List<ObjectItem> items;

		public ObjectItemGroup(string name)
		{
			items = new List<ObjectItem>();
		}

		public List<ObjectItem> Items
		{
			get { return items; }
		}
	}

	public class ObjectItem
	{
		private string text;
		private Color color;
		private FontStyle fontStyle;
		private bool isSelected;
		private Image rightImage;

		/// <summary>
		/// A new item starts black, in regular style and unselected.
		/// </summary>
		public ObjectItem(object item, string text) 
			: this(item, text, Color.Black)
		{
		}

		private ObjectItem(object item, string text, Color color)
		{
			Item = item;
			this.text = text;
			this.color = color;
			fontStyle = FontStyle.Regular;
			isSelected = false;
			LeftImage = null;
			rightImage = null;
		}

		/// <summary>
		/// Returned as ObjectFindResult.Item when a hit test lands on this item's line.
		/// </summary>
		public object Item { get; private set; }

		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		public Color Color
		{
			get { return color; }
			set { color = value; }
		}

		public FontStyle FontStyle
		{
			get { return fontStyle; }
			set { fontStyle = value; }
		}

		public bool IsSelected
		{
			get { return isSelected; }
			set { isSelected = value; }
		}

		public Image LeftImage { get; private set; }

		public Image RightImage
		{
			get { return rightImage; }
			set { rightImage = value; }
		}
	}

	public class ObjectFindResult
	{
		/// <summary>
		/// Item is null when the point is inside the box but on none of its item lines.
		/// </summary>
		public ObjectFindResult(object obj, object item)
		{
			Object = obj;
			Item = item;
		}

		public object Object { get; private set; }

		public object Item { get; private set; }
	}
}
