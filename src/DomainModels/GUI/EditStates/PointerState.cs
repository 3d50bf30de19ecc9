/*
 * Default edit state of the domain-model editor. It reads mouse and key input and either handles
 * it directly or hands control to a more specific state. On mouse-down the choice is made by
 * priority: dragging an end of the selected association, drawing a new association from an entity
 * border, selecting or dragging an entity, selecting an attribute or association, and otherwise
 * starting a selection rectangle. The first three apply only while the model is editable. It also
 * draws connection-point hints, shows context menus, opens property editors, and handles Escape,
 * F2 and Ctrl+A.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels.GUI.EditStates
{
	internal class PointerState : EditState
	{
		public PointerState(DomainModelEditor editor) : base(editor, Point.Empty)
		{
		}

		internal override void Paint(Graphics graphics)
		{
			base.Paint(graphics);
			if(this.Editable)
				DrawConnectionPointIfNearEntity(graphics, Mouse);
		}

		/// <summary>
		/// A hint is drawn when the point is on an entity border. It is skipped when the point is
		/// already over an end of the selected association, because a press there drags that end
		/// instead.
		/// </summary>
		private void DrawConnectionPointIfNearEntity(Graphics graphics, Point point)
		{
			IEntity entity = FindEntityBorder(point);
			if (entity != null)
			{
				Association association = Editor.Selection.GetSingle() as Association;
				if (association == null || (!CloseToParentConnectionPoint(association, point) && !CloseToChildConnectionPoint(association, point)))
					DrawConnectionPoint(graphics, point, entity);
			}
		}

		private bool CloseToParentConnectionPoint(Association association, Point point)
		{
			return PercentagesToRectangle(association.Parent, association.ParentConnection).Contains(point);
		}

		private bool CloseToChildConnectionPoint(Association association, Point point)
		{
			return PercentagesToRectangle(association.Child, association.ChildConnection).Contains(point);
		}

		/// <summary>
		/// Connections are stored as percentages of the entity view. This converts one to the
		/// rectangle used for hit testing.
		/// </summary>
		private Rectangle PercentagesToRectangle(IEntity entity, Point point)
		{
			return DomainModelView.PercentagesToRectangle(DomainModelHelper.CreateView(entity), point);
		}

		internal override void Paste(ICopyable copyable)
		{
			base.Paste(copyable);
			// The single selected object must be a drop target, or the cast throws. The drop runs
			// inside an undoable "paste" action.
			UndoManager.Do(this.DomainModel, "paste", () => ((IDragDropTarget)Editor.Selection.GetSingle()).Drop(copyable, Mouse));
		}

		internal override void MouseDown(MouseEventArgs e)
		{
			base.MouseDown(e);
			Association association = Editor.Selection.GetSingle() as Association;
			IEntity entity = FindEntityBorder(e.Location);
			object target = Editor.GetObjectAt(e.Location);
			// The order matters: association ends take precedence over entity borders, and borders
			// take precedence over entity bodies. A press near an end of the selected association
			// therefore never starts a new association.
			if (Editable && association != null && CloseToParentConnectionPoint(association, e.Location))
				Editor.EnterState(new DragConnectionPointState(Editor, association, true, e.Location));
			else if (Editable && association != null && CloseToChildConnectionPoint(association, e.Location))
				Editor.EnterState(new DragConnectionPointState(Editor, association, false, e.Location));
			else if (Editable && entity != null)
				Editor.EnterState(new CreateAssociationState(Editor, entity, e.Location));
			else if (target is IEntity)
				Editor.EnterState(new SelectEntityState(Editor, (IEntity)target, e.Location));
			else if (target is Attr || target is AbstractAssociation)
				Editor.Selection.Set(target);
			else // start drag rectangle
				Editor.EnterState(new DragSelectionRectangleState(Editor, e.Location));
		}

		internal override void MouseUp(MouseEventArgs e)
		{
			base.MouseUp(e);
			Editor.SelectPointer();
		}

		internal override void RightMouseDown(MouseEventArgs e)
		{
			base.RightMouseDown(e);
			// The hit object becomes the selection before the menu check, so a right-click also
			// changes the selection even when no menu is shown.
			object target = Editor.GetObjectAt(e.Location);
			Editor.Selection.Set(target);
			IContextMenu contextMenu = target as IContextMenu;
			if (contextMenu == null)
				return;

			SingleUseContextMenuStrip strip = new SingleUseContextMenuStrip();
			var items = ContextMenuGenerator.Generate(contextMenu, Editor, e.Location);
			foreach (ToolStripItem item in items)
				strip.Items.Add(item);

			Editor.ShowContextMenu(strip, e.Location);
		}

		internal override void MouseDoubleClick(MouseEventArgs e)
		{
			base.MouseDoubleClick(e);
			object target = this.Editor.GetObjectAt(e.Location);
			if (target is Attr || target is AbstractAssociation)
				this.Editor.EditProperties(target);
		}

		internal override void KeyDown(KeyEventArgs e)
		{
			if (e.KeyData == Keys.Escape)
			{
				Selection.Clear();
				return;
			}

			if (e.KeyData == Keys.F2)
			{
				this.RenameSelection();
				return;
			}

			// Ctrl+A selects the domain model's entities only, not its attributes or associations.
			if (e.KeyData == (Keys.A | Keys.Control))
			{
				var entities = DomainModel.Entities;
				Selection.SetMany(entities);
			}
		}


		internal override void KeyPress(KeyPressEventArgs e)
		{
			base.KeyPress(e);
			object selection = Editor.Selection.GetSingle();
			// Typing while one model object is selected forwards the character to the properties
			// control, starting an edit there.
			if (selection is IEntity || selection is Association ||
				selection is CrossAssociation || selection is Attr)
				ModelerGui.Instance.MainForm.PropertiesControl.SendKey(e.KeyChar);
		}

		private void RenameSelection()
		{
			object e = Selection.GetSingle();
			if (e is Entity)
			{
				Entity entity = (Entity) e;
				using (NameEditorForm dlg = new NameEditorForm("Rename Entity", entity.Name))
					dlg.CheckName(n => entity.Rename(ActionMode.CheckAndDo, n)).ShowDialog();
				return;
			}

			if (e is AbstractAssociation)
			{
				AbstractAssociation association = (AbstractAssociation) e;
				// An association whose parent entity belongs to another domain model is not
				// renamed here. The user is told to open the owning module's model instead.
				if (association.Parent.Container != this.DomainModel)
				{
					var messageToShow = string.Format(
						"Please open the domain model of module '{0}' to edit this cross-module association.",
						association.GetModule().Name);
					Dialogs.Info(messageToShow);
					return;
				}
				using (NameEditorForm dlg2 = new NameEditorForm("Rename Association", association.Name))
					dlg2.CheckName(n => association.Rename(ActionMode.CheckAndDo, n)).ShowDialog();
				return;
			}

			if (e is Attr)
			{
				Attr attribute = (Attr) e;
				using (NameEditorForm dlg3 = new NameEditorForm("Rename Attribute", attribute.Name))
					dlg3.CheckName(n => attribute.Rename(ActionMode.CheckAndDo, n)).ShowDialog();
			}
		}
	}
}
