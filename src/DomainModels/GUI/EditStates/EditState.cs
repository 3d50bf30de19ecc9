/*
 * Base class for the domain model editor's modes: it tracks the last mouse position, returns to
 * the pointer tool on Escape, and provides geometry for entity boxes 150 pixels wide. Connection
 * points are kept as percentages of an entity's width and height, and helpers convert mouse
 * positions to and from that form and find which entity border a point lies on.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Zenranix.Modeler.DomainModels.GUI.EditStates
{
	internal class EditState
	{
		private const int BORDER_WIDTH = 10;

		private readonly DomainModelEditor editor;
		private Point mouse;

		protected EditState(DomainModelEditor editor, Point mouse)
		{
			this.editor = editor;
			this.mouse = mouse;
		}

		protected Point Mouse
		{
			get { return mouse; }
		}

		protected DomainModelEditor Editor
		{
			get { return editor; }
		}

		protected DomainModel DomainModel
		{
			get { return editor.DomainModel; }
		}

		protected Selection Selection
		{
			get { return editor.Selection; }
		}

		protected bool Editable 
		{ 
			get { return this.DomainModel.Editable; }
		}
		internal virtual void Enter()
		{
		}

		internal virtual void Paint(Graphics graphics)
		{
		}

		internal virtual void MouseDown(MouseEventArgs e)
		{
			mouse = e.Location;
		}

		internal virtual void MouseMove(MouseEventArgs e)
		{
			mouse = e.Location;
		}

		internal virtual void MouseUp(MouseEventArgs e)
		{
			mouse = e.Location;
		}

		internal virtual void RightMouseDown(MouseEventArgs e)
		{
			mouse = e.Location;
		}

		internal virtual void MouseDoubleClick(MouseEventArgs e)
		{
			mouse = e.Location;
		}

		internal virtual void Paste(ICopyable copyable)
		{
		}

		internal virtual void KeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				Editor.SelectPointer();
			}
		}

		internal virtual void KeyUp(KeyEventArgs e)
		{
		}

		internal virtual void KeyPress(KeyPressEventArgs e)
		{
		}

		protected void DrawConnectionPoint(Graphics graphics, Point point, IEntity entity)
		{
			// The marker is drawn at the border position the point would snap to, not at the raw
			// point.
			Rectangle rectangle = PointSnappedToBorder(entity, point);
			graphics.FillEllipse(Brushes.White, rectangle);
			graphics.DrawEllipse(Pens.Blue, rectangle);
		}

		private Rectangle PointSnappedToBorder(IEntity entity, Point point)
		{
			Point percentages = CalculateConnection(entity, point);
			return DomainModelView.PercentagesToRectangle(DomainModelHelper.CreateView(entity, null, false), percentages);
		}

		protected Point CalculateConnection(IEntity entity, Point point)
		{
			int height = DomainModelHelper.CalculateHeight(entity, null);
			int x = point.X;
			int y = point.Y;

			var result = new Point
			             	{
			             		X = x, 
								Y = y
			             	};

			// Points within BORDER_WIDTH of an edge snap onto it; e.g. entity at (100,200) with
			// height 80 and point (105,240): X snaps to 100, Y stays, giving percentages (0,50).
			if (x < (entity.Location.X + BORDER_WIDTH))
			{
				result.X = entity.Location.X;
			}

			if (x > (entity.Location.X + 150 - BORDER_WIDTH))
			{
				result.X = entity.Location.X + 150;
			}

			if (y < (entity.Location.Y + BORDER_WIDTH))
			{
				result.Y = entity.Location.Y;
			}

			if (y > (entity.Location.Y + height - BORDER_WIDTH))
			{
				result.Y = entity.Location.Y + height;
			}

			// Because outside points are clamped to the edges, results lie between 0 and 100;
			// integer division truncates.
			result.X = (result.X - entity.Location.X) * 100 / 150;
			result.Y = (result.Y - entity.Location.Y) * 100 / height;

			return result;
		}

		protected IEntity FindEntityBorder(Point point)
		{
			// When borders overlap, the first entity in DomainModel.Entities wins.
			return DomainModel.Entities.FirstOrDefault(entity => ConnectionBorderContains(entity, point));
		}

		private bool ConnectionBorderContains(IEntity entity, Point point)
		{
			int height = ObjectPainter.CalculateHeight(DomainModelHelper.CreateView(entity, null, false));
			// The outer box extends 10 pixels beyond the entity on every side and the inner box
			// sits 5 pixels inside it, so only a 15-pixel band around the edge counts.
			var region = new Rectangle(entity.Location.X - BORDER_WIDTH, entity.Location.Y - BORDER_WIDTH, 170, height + 20);
			var inner = new Rectangle(entity.Location.X + 5, entity.Location.Y + 5, 140, height - BORDER_WIDTH);

			return region.Contains(point) && !inner.Contains(point);
		}

		internal Point PercentagesToPoint(IEntity entity, Point percentages)
		{
			return DomainModelView.PercentagesToPoint(DomainModelHelper.CreateView(entity, null, false), percentages);
		}
	}
}
