/*
 * Edit state for rubber-band selection. It paints a translucent rectangle from the mouse-down
 * point to the current mouse position and repaints the canvas on every move. On release it selects
 * the entities whose whole box lies inside that rectangle, then returns to the pointer state.
 */
using System.Drawing;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;
using System.Windows.Forms;

namespace Zenranix.Modeler.DomainModels.GUI.EditStates
{
	internal class DragSelectionRectangleState : EditState
	{
		private static readonly Pen pen = new Pen(Color.Gray, 1); 
		private static readonly Brush brush = new SolidBrush(Color.FromArgb(0x14, 0, 0, 0xff)); // 20 transparent & blue
		private readonly Point mouseDownLocation;

		internal DragSelectionRectangleState(DomainModelEditor editor, Point mouseDownLocation) : base(editor, mouseDownLocation)
		{
			this.mouseDownLocation = mouseDownLocation;
		}

		internal override void Paint(Graphics g)
		{
			Rectangle rect = DrawUtil.GetRectangle(this.mouseDownLocation, this.Mouse);
			g.FillRectangle(brush, rect);
			g.DrawRectangle(pen, rect);
		}

		internal override void MouseMove(MouseEventArgs e)
		{
			base.MouseMove(e);
			// The whole canvas is invalidated so the previous rectangle is erased as well as the
			// new one drawn.
			Editor.Canvas.Invalidate();
		}

		internal override void MouseUp(MouseEventArgs e)
		{
			base.MouseUp(e);

			// Select all objects within the selection rectangle, and set the selection to them
			Rectangle selectionRect = DrawUtil.GetRectangle(mouseDownLocation, Mouse);
			var selectedObjects =
				from view in DomainModelHelper.CreateEntityViews(this.DomainModel)
				let rect = new Rectangle(view.Location.X, view.Location.Y, view.Width, ObjectPainter.CalculateHeight(view))
				where selectionRect.Contains(rect)
				select view.Object;

			// Without Ctrl, and with Ctrl when the current selection includes a non-entity, the
			// selection is replaced rather than extended.
			if (KeysUtil.ControlPressed())
			{
				// Ctrl-dragging adds to the selection, but only if all selected objects were already entities
				if (Selection.Objects.All(o => o is Entity))
					Selection.AddMany(selectedObjects);
				else
					Selection.SetMany(selectedObjects);
			}
			else
				Editor.Selection.SetMany(selectedObjects);

			Editor.SelectPointer();
		}
	}
}
