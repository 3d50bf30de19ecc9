/*
 * Editor state for moving one end of an existing association along its entity's border while the
 * opposite end stays fixed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenranix.Modeler.DomainModels.GUI.EditStates
{
	internal class DragConnectionPointState : EditState
	{
		private readonly IEntity entity;
		private readonly Point otherPoint;
		private readonly Action<Point> setConnection;

		internal DragConnectionPointState(DomainModelEditor editor, Association association, bool isParent, Point mouse)
			: base(editor, mouse)
		{
			entity = isParent ? association.Parent : association.ChildEntity;
			otherPoint = isParent
				? PercentagesToPoint(association.Child, association.ChildConnection)
				: PercentagesToPoint(association.Parent, association.ParentConnection);
			// The chosen setter writes the parent or child connection, matching the end picked by
			// isParent.
			setConnection = isParent ? (Action<Point>)(v => { association.ParentConnection = v; })
									 : (Action<Point>)(v => { association.ChildConnection = v; });
		}

		internal override void Paint(Graphics graphics)
		{
			base.Paint(graphics);

			graphics.DrawLine(DomainModelHelper.DottedPen, otherPoint, Mouse);

			if (FindEntityBorder(Mouse) == entity)
			{
				DrawConnectionPoint(graphics, Mouse, entity);
			}
		}

		internal override void MouseUp(MouseEventArgs e)
		{
			base.MouseUp(e);

			// The new position is applied only when the mouse is released on the border of the
			// same entity; elsewhere the drag is dropped.
			if (FindEntityBorder(Mouse) == entity)
			{
				setConnection(CalculateConnection(entity, Mouse));
			}

			Editor.SelectPointer();
		}
	}
}
