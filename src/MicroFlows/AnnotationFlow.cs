/*
 * Defines a flow type that links two microflow objects with a plain dashed line and no arrow head.
 * It relies on the base flow for endpoints, storage and drawing, and only changes how the line
 * looks and how the flow is deleted. Checking and usage collection do nothing for this type, and
 * any error thrown while drawing is swallowed.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.MicroFlows
{
	[ModelClass("Microflows", "AnnotationFlow")]
	public class AnnotationFlow : Flow
	{
		public AnnotationFlow(MicroflowBase container, MicroFlowObject origin, int originConnIndex, MicroFlowObject destination, int destinationConnIndex)
			: base(container, origin, originConnIndex, destination, destinationConnIndex)
		{
		}

		public AnnotationFlow(MicroflowBase container)
			: this(container, null, 0, null, 0)
		{
		}

		internal override bool IsCurved
		{
			// Not curved, so the base drawing code takes its straight-line branch and hit testing
			// ignores the bezier vectors.
			get { return false; }
		}

		protected override bool IsDirectional
		{
			// Not directional, so the base Draw uses a plain DrawLine and never reads
			// ArrowHeadBrush or ClosedArrowHead.
			get { return false; }
		}

		protected override Pen NormalPen
		{
			// A new pen is built on every read: 4 units of dash, then a 4-unit gap.
			get { return new Pen(Brushes.Black) {DashStyle = DashStyle.Dash, DashPattern = new float[] {4, 4}}; }
		}

		protected override Pen SelectedPen
		{
			get
			{
				// NormalPen hands back a fresh pen, so changing it here leaves the normal pen
				// untouched.
				var selectedPen = NormalPen;
				selectedPen.Width = 2.0f;
				selectedPen.DashPattern = new float[] {2, 2};
				return selectedPen;
			}
		}

		internal override Brush ArrowHeadBrush
		{
			get { return Brushes.White; }
		}

		internal override bool ClosedArrowHead
		{
			get { return false; }
		}

		public override void CollectUsages(Usages usages)
		{
		}

		public override void Check(Problems problems)
		{
		}

		public override void Delete()
		{
			// Deleting only removes the flow from its container.
			Container.RemoveFlow(this);
		}

		public override bool CanBeDeleted()
		{
			return true;
		}

		public override void Draw(Graphics g, MicroFlowObject newOrigin, Point originPoint, Size originBezier, Point destinationPoint, Size destinationBezier,
			bool drawBeziers, Pen drawPen)
		{
			// Any exception from the base drawing is dropped, so a faulty annotation flow does not
			// stop the rest of the picture from being drawn.
			try
			{
				base.Draw(g, newOrigin, originPoint, originBezier, destinationPoint, destinationBezier, drawBeziers, drawPen);
			}
			catch
			{
				// Ignore errors drawing annotation flow
			}
		}

		public override string GetHelpPageName()
		{
			return "Annotation+Flow";
		}
	}
}
