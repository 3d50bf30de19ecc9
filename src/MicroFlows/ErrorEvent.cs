/*
 * Models an error event, a diagram node that ends a microflow path: a fixed 20 by 20 ellipse that
 * takes incoming sequence flows but no outgoing flow. AcceptsIncomingFlow holds it to a single
 * incoming sequence flow from an origin in the same container. DragDraw paints an orange gradient
 * circle with a gold lightning bolt scaled into it. Context menu items, post-processing, usage
 * collection and part of the checks are handed to Breakpoint. Check adds an error when the event
 * sits inside a looped activity.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zenranix.Modeler.MicroFlows.FlowObjects;
using Zenranix.Modeler.Utility;
using Mx = Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.MicroFlows
{
	[ModelClass("Microflows", "ErrorEvent")]
	public class ErrorEvent : MicroFlowObject, ICopyable, IDeletable, IPostprocess
	{
		/// <summary>
		/// Shared by every instance as the default border: black, 3 pixels wide.
		/// </summary>
		private static readonly Pen borderPen = new Pen(Brushes.Black, 3);
		private const int DEFAULT_WIDTH = 20;
		private const int DEFAULT_HEIGHT = 20;
		private static readonly Size DEFAULT_SIZE = new Size(DEFAULT_WIDTH, DEFAULT_HEIGHT);
		public ErrorEvent(MicroFlowObjectCollection collection, Point position)
			: base(collection, position, DEFAULT_SIZE)
		{
		}

		/// <summary>
		/// Places the event at the origin with the default size.
		/// </summary>
		[UsedImplicitly]
		public ErrorEvent(MicroFlowObjectCollection collection)
			: this(collection, new Point(0, 0))
		{
		}

		public override Pen DefaultBorderPen
		{
			get { return borderPen; }
		}

		/// <summary>
		/// Always false, so the event keeps DEFAULT_SIZE.
		/// </summary>
		internal override bool IsResizable
		{
			get { return false; }
		}

		/// <summary>
		/// Flows that are not sequence flows, and sequence flows with no origin, are accepted. A
		/// sequence flow with an origin is refused if another flow is already first in the incoming
		/// list, or if its origin is in a different container. For example, if flow F is already
		/// connected, a new flow G is refused, while re-checking F itself passes.
		/// </summary>
		internal override bool AcceptsIncomingFlow(Flow flow)
		{
			var sequenceFlow = flow as SequenceFlow;
			var incomingSequenceFlows = GetIncomingSequenceFlows();
			if (sequenceFlow != null && sequenceFlow.Origin != null)
			{
				if (incomingSequenceFlows.Count > 0 && incomingSequenceFlows[0] != sequenceFlow)
				{
					return false;
				}

				if (sequenceFlow.Origin.Container != Container)
				{
					return false;
				}
				// Any earlier flow in the list must be this flow or come from a different origin.
				return incomingSequenceFlows.All(incomingFlow => incomingFlow == flow || incomingFlow.Origin != flow.Origin);
			}
			return true;
		}

		internal override bool AcceptsOutgoingFlow(Flow flow)
		{
			// An error event ends the path, so no outgoing flow is ever accepted.
			return false;
		}

		public override List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location)
		{
			var list = new List<ToolStripItem>();
			Breakpoint.AddContextMenuItems(this, list);
			return list;
		}

		public override string GetHelpPageName()
		{
			return "Error+Event";
		}

		public void Postprocess()
		{
			Breakpoint.PostprocessCondition(this);
		}

		public override void CollectUsages(Usages usages)
		{
			Breakpoint.CollectUsages(this, usages);
		}

		public override void Check(Problems problems)
		{
			// The first Container is the object collection; its own container is the activity that
			// holds it.
			if (Container.Container is LoopedActivity)
			{
				problems.AddError("Error events cannot be placed inside a loop.").At(this);
			}

			Breakpoint.Check(this, problems);
		}

		public ICopyable GetCopy()
		{
			return Replicator.MakeCopy(this, Container, typeof(MicroFlowObjectCollection));
		}

		/// <summary>
		/// Hit-testing uses the ellipse rather than the bounding rectangle, so points in the
		/// rectangle's corners miss.
		/// </summary>
		internal override bool Contains(Point point)
		{
			return GetPath(GetRectangle()).IsVisible(point);
		}

		internal override GraphicsPath GetPath(Rectangle rect)
		{
			var path = new GraphicsPath();
			path.AddEllipse(rect);
			return path;
		}

		internal override void DragDraw(Graphics g, Size offset, Pen pen)
		{
			// This sets the width on the pen the caller passed in.
			pen.Width = 2f;
			Rectangle r = GetRectangle(offset);
			Brush b = new LinearGradientBrush(r, Color.White, Color.OrangeRed, LinearGradientMode.Vertical);

			g.FillEllipse(b, r);
			g.DrawEllipse(pen, r);

			// Draw a lightning bolt, defined in an 80 by 100 box and scaled to fit the rectangle.
			int width = 80, height = 100;
			var points = new List<Point>()
			             	{
			             		new Point(30, 0),
			             		new Point(80, 0),
			             		new Point(50, 50),
			             		new Point(80, 50),
			             		new Point(20, 100),
			             		new Point(40, 60),
			             		new Point(0, 60),
			             		new Point(30, 0)
			             	};
			// The bolt fills 40% of the width and 50% of the height. For a 20 by 20 rectangle both
			// scale factors are 0.1, offsetX is r.X + 6 and offsetY is r.Y + 5, so the bolt is 8
			// by 10 pixels and centred.
			const double ratio = .4, radius = .5;
			double scalingX = ratio * r.Width / width;
			double scalingY = radius * r.Height / height;
			int offsetX = r.X + (int)((1 - ratio) * r.Width * 0.5);
			int offsetY = r.Y + (int)((1 - radius) * r.Height * 0.5);
			// Each point's X and then Y is scaled, truncated to int and shifted by the offsets;
			// for example (20, 100) becomes (r.X + 8, r.Y + 15).
			var scaledPoints =
				points.Select(point => new { point, x = (int)(point.X * scalingX) + offsetX }).
					Select(a => new { a, y = (int)(a.point.Y * scalingY) + offsetY }).Select(a => new Point(a.a.x, a.y)).ToArray();

			Pen pen2 = new Pen(Color.Black);
			SolidBrush sBrush = new SolidBrush(Color.Gold);
			g.DrawPolygon(pen2, scaledPoints);
			g.FillPolygon(sBrush, scaledPoints);

			// The breakpoint image sits 10 pixels left of the right edge and 6 pixels above the
			// top.
			Breakpoint.DrawBreakpointImage(this, g, r.Right - 10, r.Top - 6);
		}

		internal override Size DefaultSize
		{
			get
			{
				return DEFAULT_SIZE;
			}
		}
	}
}
