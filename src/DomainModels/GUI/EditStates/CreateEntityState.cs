/*
 * Editor state for placing a new entity: a grid-snapped dotted outline follows the mouse, and a
 * click adds a renamed copy of the template entity as an undoable step.
 */
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;
using System.Drawing;

namespace Zenranix.Modeler.DomainModels.GUI.EditStates
{
	internal class CreateEntityState : EditState
	{
		private readonly IEntity _entity;

		public CreateEntityState(DomainModelEditor editor, IEntity entity)
			: base(editor, Point.Empty)
		{
			_entity = entity;
		}

		internal override void Paint(Graphics graphics)
		{
			base.Paint(graphics);

			var rectangle = new Rectangle(Grid.Snap(Mouse.X), Grid.Snap(Mouse.Y), 150, DomainModelHelper.CalculateHeight(_entity, null));
			graphics.DrawPath(DomainModelHelper.DottedPen, ObjectPainter.CreatePath(rectangle));
		}

		internal override void MouseUp(MouseEventArgs e)
		{
			base.MouseUp(e);

			var newEntity = (IEntity)_entity.GetCopy();

			const string baseName = "Entity";
			// The unique name is chosen before the undo step so the same name appears in the undo
			// description and on the entity.
			string name = this.DomainModel.UniqueEntityName(baseName, false);

			UndoManager.Do(
				DomainModel,
				"add entity '" + name + "'",
				() =>
				{
					newEntity.UnsafeRename(name);
					newEntity.Location = Grid.Snap(new Point(e.X, e.Y));
					(DomainModel).AddEntity(newEntity);
				}
			);
			Editor.Selection.Set(newEntity);

			// Holding Shift keeps this state active for placing more entities; releasing Shift
			// ends it.
			if (!KeysUtil.ShiftPressed())
			{
				Editor.SelectPointer();
			}
		}

		internal override void KeyUp(KeyEventArgs e)
		{
			base.KeyUp(e);
			if (e.KeyCode == Keys.ShiftKey)
			{
				Editor.SelectPointer();
			}
		}
	}
}
