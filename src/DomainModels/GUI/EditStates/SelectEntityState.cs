/*
 * Edit state entered when the mouse is pressed on an entity. It decides between a click and a
 * drag. If the pointer moves 10 pixels or more on either axis, control passes to the drag state,
 * keeping the grab offset. A release without moving applies click selection rules, and a
 * double-click opens the entity's properties.
 */
using System.Drawing;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;
using System.Windows.Forms;
using System;

namespace Zenranix.Modeler.DomainModels.GUI.EditStates
{
	internal class SelectEntityState : EditState
	{
        private readonly IEntity entity;
	    private readonly Size offset;

		internal SelectEntityState(DomainModelEditor editor, IEntity entity, Point mouse) : base(editor, mouse)
		{
			this.entity = entity;
			// The offset from the entity's corner to the press point lets the drag keep the entity
			// under the same spot of the cursor.
			this.offset = new Size(mouse.X - entity.Location.X, mouse.Y - entity.Location.Y);
		}

		internal override void MouseMove(MouseEventArgs e)
		{
			base.MouseMove(e);
			if (this.Editable )
			{
				// select item if not yet selected
				if (Selection.Contains(this.entity) == false)
					Selection.Set(entity);
				Point entityLocation = this.entity.Location;
				// Distance is measured from the original press point, rebuilt as location plus
				// offset. For example, a press at (110,60) with the mouse now at (118,71) starts a
				// drag because 11 >= 10.
				if (Math.Abs(entityLocation.X + offset.Width - e.X) >= 10 || Math.Abs(this.entity.Location.Y + offset.Height - e.Y) >= 10)
					Editor.EnterState(new DragEntityState(Editor, entity, offset, e.Location));
			}
		}

		internal override void MouseUp(MouseEventArgs e)
		{
			base.MouseUp(e);
			// Ctrl-click toggles the entity only when every selected object is an entity.
			// Otherwise the selection is replaced with this entity.
			if (KeysUtil.ControlPressed())
			{
				if (Selection.Objects.All(o => o is Entity))
					Selection.Toggle(entity);
				else
					Selection.Set(entity);
			}
			else if (Selection.Contains(entity) == false)
				Selection.Set(entity);
			Editor.SelectPointer();
		}

		internal override void MouseDoubleClick(MouseEventArgs e)
		{
			base.MouseDoubleClick(e);
			Editor.SelectPointer();
			Editor.EditProperties(this.entity);
		}
	}
}
