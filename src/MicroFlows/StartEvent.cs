/*
 * Models the start node of a microflow: a fixed-size circle that accepts no incoming flow, no
 * outgoing annotation flow and at most one outgoing sequence flow. It is drawn as a green gradient
 * ellipse, and that same ellipse path is used for hit testing.
 */
namespace Zenranix.Modeler.MicroFlows
{
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using Zenranix.Modeler.Common;
	using Zenranix.Modeler.Storage;

	[ModelClass("Microflows", "StartEvent")]
	public class StartEvent : MicroFlowObject, ICopyable, IDeletable
	{
		private static Pen borderPen = new Pen(Brushes.Black);
		private static Pen highlightPen = new Pen(Brushes.Blue, 2);

		public static int DEFAULT_WIDTH = 20;
		public static int DEFAULT_HEIGHT = 20;
		/// <summary>
		/// Computed once from the two fields when the type initializes, so assigning DEFAULT_WIDTH
		/// or DEFAULT_HEIGHT later leaves it unchanged.
		/// </summary>
		public static Size DEFAULT_SIZE = new Size(DEFAULT_WIDTH, DEFAULT_HEIGHT);

		public StartEvent(MicroFlowObjectCollection process, Point middlePoint)
			: base(process, middlePoint, DEFAULT_SIZE)
		{
		}

		public StartEvent(MicroFlowObjectCollection process)
			: this(process, new Point(0, 0))
		{
		}

		internal override bool IsResizable
		{
			get { return false; }
		}

		/// <summary>
		/// Always true at this level; it is virtual so subclasses can change it.
		/// </summary>
		internal virtual bool IsReachable()
		{
			return true;
		}

		internal override bool AcceptsIncomingFlow(Flow flow)
		{
			// Nothing can flow into a start node, including annotation flows.
			return false;
		}

		internal override bool AcceptsOutgoingFlow(Flow flow)
		{
			// Flows from annotations are not allowed
			if (flow is AnnotationFlow)
			{
				return false;
			}

			List<SequenceFlow> sequenceFlows = GetOutgoingSequenceFlows();
			// A second outgoing sequence flow is refused, but asking again about the one already
			// attached still returns true.
			return sequenceFlows.Count == 0 || (sequenceFlows.Count == 1 && sequenceFlows[0] == flow);
		}

		// IContextMenuProvider members
		public override List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location)
		{
			var menuItems = new List<ToolStripItem>();
			// Returns an empty list, so this node adds no items to the context menu.
			return menuItems;
		}

		// IDocumentObject
		public override string GetHelpPageName()
		{
			return "Start+Event";
		}

		// ICopyable members
		public virtual ICopyable GetCopy()
		{
			return Replicator.MakeCopy(this, Container, typeof(MicroFlowObjectCollection));
		}

		// IErrorChecker Members
		public override void Check(Problems problems)
		{
		}

		// IUsageChecker Members
		public override void CollectUsages(Usages usages)
		{
		}

		// IVisibleObject
		public override Pen DefaultBorderPen
		{
			get
			{
				return new Pen(Brushes.Black, 1);
			}
		}

		internal override bool Contains(Point point)
		{
			// The test uses the ellipse, so clicks in the corners of the bounding rectangle miss
			// the node.
			return GetPath(GetRectangle()).IsVisible(point);
		}

		#region Paint logic
		internal override GraphicsPath GetPath(Rectangle rect)
		{
			GraphicsPath path = new GraphicsPath();
			path.AddEllipse(rect);
			return path;
		}

		internal override void DragDraw(Graphics g, Size offset, Pen pen)
		{
			Rectangle rect = GetRectangle(offset);
			// A vertical gradient from white to green fills the circle, and the outline is drawn
			// with the pen passed in.
			Brush brush = new LinearGradientBrush(rect, Color.White, Color.FromArgb(65, 180, 15), LinearGradientMode.Vertical);
			g.FillEllipse(brush, rect);
			g.DrawEllipse(pen, rect);
		}
		#endregion

		internal override Size DefaultSize
		{
			get
			{
				// Together with IsResizable returning false, this keeps the node at 20x20.
				return DEFAULT_SIZE;
			}
		}
	}
}
