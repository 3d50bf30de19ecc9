/*
 * Edit state for moving the selected entities after a drag has started on one of them. While the
 * mouse moves it paints dotted outlines at the would-be positions. On release it shifts every
 * selected entity by the same grid-snapped vector and returns to the pointer state.
 */
using System.Drawing;
using System.Linq;
using Zenranix.Modeler.Common;
using System.Windows.Forms;

namespace Zenranix.Modeler.DomainModels.GUI.EditStates
{
	internal class DragEntityState : EditState
	{
		private readonly IEntity mouseDownEntity;
		/// <summary>
		/// Distance from the grabbed entity's top-left corner to the point where the mouse was
		/// pressed.
		/// </summary>
		private Size offset;

		internal DragEntityState(DomainModelEditor editor, IEntity mouseDownEntity, Size offset, Point mouse)
			: base(editor, mouse)
		{
			this.mouseDownEntity = mouseDownEntity;
			this.offset = offset;
		}

		internal override void Paint(Graphics graphics)
		{
			base.Paint(graphics);
			Size size = this.ComputeVector();
			foreach (Entity entity in Selection.GetAll<Entity>())
			{
				// The outlines use a fixed width of 150 and the height computed for each entity.
				Rectangle rectangle = new Rectangle(entity.Location + size, new Size(150, DomainModelHelper.CalculateHeight(entity)));
				graphics.DrawPath(DomainModelHelper.DottedPen, ObjectPainter.CreatePath(rectangle));
			}
		}

		internal override void MouseUp(MouseEventArgs e)
		{
			base.MouseUp(e);
			Size size = this.ComputeVector();
			// A zero vector skips the update, so a release without any net movement leaves the
			// locations untouched.
			if (size.Width != 0 || size.Height != 0)
			{
				foreach (Entity entity in Selection.GetAll<Entity>())
				{
					entity.Location += size;
				}
			}

			Editor.SelectPointer();
		}

		/// <summary>
		/// The grabbed entity's snapped new position defines the vector for all selected entities.
		/// Each component is then clamped so the leftmost and topmost entities stop at 0. For
		/// example, if the smallest X in the selection is 40 and the mouse asks for a shift of -70,
		/// Max(-70, -40) gives -40, and that entity lands at X 0.
		/// </summary>
		private Size ComputeVector()
		{
			int minOffsetX = -Selection.GetAll<Entity>().Select(e => e.Location.X).Min();
			int minOffsetY = -Selection.GetAll<Entity>().Select(e => e.Location.Y).Min();

			int newMouseDownEntityX = Grid.Snap(Mouse.X - offset.Width);
			int newMouseDownEntityY = Grid.Snap(Mouse.Y - offset.Height);

			// Make sure no element moves to a negative location, which is not allowed
			int otherElementOffsetX = newMouseDownEntityX - this.mouseDownEntity.Location.X;
			int otherElementOffsetY = newMouseDownEntityY - this.mouseDownEntity.Location.Y;
			return new Size(System.Math.Max(otherElementOffsetX, minOffsetX), System.Math.Max(otherElementOffsetY, minOffsetY));
		}
	}
}
