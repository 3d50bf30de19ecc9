/*
 * Editor state for drawing a new association: the drag starts on a source entity, a dotted line
 * follows the mouse, and releasing on an entity's border adds a reference association through the
 * undo manager before returning to the pointer tool.
 */
using Zenranix.Modeler.Utility;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.MicroFlows;

namespace Zenranix.Modeler.DomainModels.GUI.EditStates
{
	internal class CreateAssociationState : EditState
	{
		private readonly Point sourcePoint;
		private readonly IEntity source;
		private readonly Point sourcePercentages;

		internal CreateAssociationState(DomainModelEditor editor, IEntity source, Point mouse)
			: base(editor, mouse)
		{
			this.source = source;
			// The start is stored as a percentage position on the source box, and sourcePoint is
			// its pixel location for painting.
			sourcePercentages = CalculateConnection(source, mouse);
			sourcePoint = PercentagesToPoint(source, sourcePercentages);
		}

		internal override void Paint(Graphics graphics)
		{
			base.Paint(graphics);

			graphics.DrawLine(DomainModelHelper.DottedPen, sourcePoint, Mouse);

			IEntity entity = FindEntityBorder(Mouse);
            if (entity != null)
            {
                DrawConnectionPoint(graphics, Mouse, entity);
            }
		}

		internal override void MouseUp(MouseEventArgs e)
		{
			base.MouseUp(e);

			IEntity associationEnd = FindEntityBorder(e.Location);
			if (associationEnd != null)
			{
				Point connectionPoint = CalculateConnection(associationEnd, e.Location);
				// Both points are in percentages of their own entity; releases whose Util.Distance
				// from the start is under 10 add nothing.
				if (Util.Distance(connectionPoint, sourcePercentages) >= 10)
				{
					string name = this.DomainModel.UniqueAssociationName(source.Name, associationEnd.Name, false);
					UndoManager.Do(
						DomainModel,
						"add association '" + name + "'",
						() => AddAssociation(name, associationEnd, connectionPoint)
					);
				}
			}

			// The tool returns to the pointer whether or not an association was added.
			Editor.SelectPointer();
		}

		private void AddAssociation(string associationName, IEntity associationEnd, Point connectionPoint)
		{
			var association = new Association(DomainModel, System.Guid.NewGuid(), associationName, source, associationEnd, AssociationType.Reference, AssociationOwner.Default, 
				DeletingBehavior.DeleteMeButKeepReferences, DeletingBehavior.DeleteMeButKeepReferences,
				sourcePercentages, connectionPoint, "");

			DomainModel.AddAssociation(association);
			Editor.Selection.Set(association);
		}
	}
}
