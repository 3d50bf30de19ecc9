/*
 * Windows Forms control that paints one icon, placed by its own horizontal and vertical alignment
 * enums. Alignment is set at construction: the private parameterless constructor only sets the
 * defaults, Left and Top, and the public constructors chain to it. OnPaint works out a target
 * rectangle from the control and icon sizes and draws the icon into it, drawing nothing when no
 * icon is set.
 */
namespace Zenranix.Modeler.Common {
	using System.Drawing;
	using System.Windows.Forms;
	using Point = System.Drawing.Point;
	using Size = System.Drawing.Size;

	/// <summary>WPF's alignment members, declared here so the control loads without WPF.</summary>
	public enum HorizontalAlignment { Left, Center, Right, Stretch }

	public enum VerticalAlignment { Top, Center, Bottom, Stretch }

	/// <summary>
	/// Draws one icon inside the control, positioned by the WPF-style alignment enums above rather
	/// than the Windows Forms ones.
	/// </summary>
	public class IconControl : UserControl {
		private Icon Icon { get; set; }
		private HorizontalAlignment HorizontalAlignment { get; set; }
		private VerticalAlignment VerticalAlignment { get; set; }
		
		#region Constructors

		private IconControl() {
			this.Icon = null;
			HorizontalAlignment = HorizontalAlignment.Left;
			VerticalAlignment = VerticalAlignment.Top;
		}

		public IconControl(Icon icon)
			: this() {
			this.Icon = icon;
		}

		public IconControl(Icon icon, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
			: this() {
			this.Icon = icon;
			HorizontalAlignment = horizontalAlignment;
			VerticalAlignment = verticalAlignment;
		}

		#endregion

		#region Overrides

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			if (Icon == null)
				return;

			int left = 0, top = 0;
			int width = Icon.Size.Width, height = Icon.Size.Height;
			switch (HorizontalAlignment) {
				case HorizontalAlignment.Center:
					// Integer division rounds down: a 100-wide control with a 32-wide icon gives
					// left = 34.
					left = (Width - width) / 2;
					break;
				case HorizontalAlignment.Right:
					// If the control is narrower than the icon, left goes negative and the icon is
					// clipped on the left.
					left = Width - width;
					break;
				case HorizontalAlignment.Stretch:
					// Stretch keeps left at 0 and widens the icon to the whole control.
					width = Width;
					break;
			}

			switch (VerticalAlignment) {
				case VerticalAlignment.Center:
					top = (Height - height) / 2;
					break;
				case VerticalAlignment.Bottom:
					top = Height - height;
					break;
				case VerticalAlignment.Stretch:
					// Stretch keeps top at 0 and gives the icon the full control height.
					height = Height;
					break;
			}

			var target = new Rectangle(new Point(left, top), new Size(width, height));
			// DrawIcon scales the icon to fit the target rectangle, which is what makes Stretch
			// work.
			e.Graphics.DrawIcon(Icon, target);
		}
		#endregion
	}
}
