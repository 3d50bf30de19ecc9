/*
 * Represents a break marker, a fixed 20x20 circle that can only receive flows. It accepts
 * annotation flows, plus sequence flows whose origin sits in the same object collection. Check
 * reports an error unless the owner of that collection is a LoopedActivity. DragDraw paints an
 * orange-tinted gradient disc with a thinner inner ring, the same layout ContinueEvent uses with a
 * different colour.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.MicroFlows
{
   [ModelClass("Microflows", "BreakEvent")]
    public class BreakEvent : MicroFlowObject, ICopyable, IDeletable
    {
        private static readonly Pen borderPen = new Pen(Brushes.Black, 1.0F);
        private static Pen highlightPen = new Pen(Brushes.Blue, 2.0F);
        /// <summary>
        /// These size fields are public and mutable. DEFAULT_SIZE is computed once when the type
        /// initialises, so assigning DEFAULT_WIDTH or DEFAULT_HEIGHT afterwards does not change it.
        /// </summary>
        public static int DEFAULT_WIDTH = 20;
        public static int DEFAULT_HEIGHT = 20;
        public static Size DEFAULT_SIZE = new Size(DEFAULT_WIDTH, DEFAULT_HEIGHT);

        public BreakEvent(MicroFlowObjectCollection process, Point position)
            : base(process, position, DEFAULT_SIZE)
        {
        }

        public BreakEvent(MicroFlowObjectCollection process)
            : this(process, new Point(0, 0))
        {
        }

        /// <summary>
        /// An AnnotationFlow is always accepted. A SequenceFlow needs a non-null origin in this
        /// same container, so a flow from outside the loop body is refused. Every other flow type
        /// is rejected. The number of incoming flows is not limited.
        /// </summary>
        internal override bool AcceptsIncomingFlow(Flow flow)
        {
            if (flow is AnnotationFlow)
                return true;

            var sequenceFlow = flow as SequenceFlow;
            if (sequenceFlow == null || sequenceFlow.Origin == null)
                return false;
            if (sequenceFlow.Origin.Container != this.Container)
            {
                return false;
            }
            return true;
        }

        internal override bool AcceptsOutgoingFlow(Flow flow)
        {
            return false;
        }
        public override string GetHelpPageName()
        {
            return "Break+Event";
        }
        public virtual ICopyable GetCopy()
        {
            return Replicator.MakeCopy<BreakEvent>(this, this.Container, typeof(MicroFlowObjectCollection));
        }

        public override void Check(Problems problems)
        {
            // Container.Container is the owner of the collection holding this event. An error is
            // raised when that owner is not a LoopedActivity, for example when the event is placed
            // at the top level of a microflow.
            if (!(this.Container.Container is LoopedActivity))
                problems.AddError("Break events can only be used in loops.").At(this);
        }

        public override void CollectUsages(Usages usages)
        {}

        internal override bool IsResizable
        {
            get
            {
                return false;
            }
        }

        public override Pen DefaultBorderPen
        {
            get
            {
                return new Pen(Brushes.Black, 1.0F);
            }
        }


        /// <summary>
        /// The path is the ellipse inscribed in the rectangle, so the outline matches the round
        /// shape rather than the box.
        /// </summary>
        internal override GraphicsPath GetPath(System.Drawing.Rectangle rect)
        {
            GraphicsPath p = new GraphicsPath();
            p.AddEllipse(rect);
            return p;
        }

        internal override void DragDraw(System.Drawing.Graphics g, System.Drawing.Size offset, Pen pen)
        {
            Rectangle newRect = GetRectangle(offset);
            // The inner ring is inset 4px on each side, but its width and height come from
            // this.Size rather than newRect. At 20x20 it is 12x12, positioned at +4,+4.
            Rectangle innerRect = new Rectangle(newRect.X + 4, newRect.Y + 4, this.Size.Width - 8, this.Size.Height - 8);
            Brush b = new LinearGradientBrush(newRect,Color.White,Color.FromArgb(249, 192, 122),LinearGradientMode.Vertical);
            g.FillEllipse(b, newRect);

            // The outer circle uses the caller's pen, while the inner ring always uses the static
            // 1px black borderPen.
            g.DrawEllipse(pen, newRect);
            g.DrawEllipse(borderPen, innerRect);
        }

        internal override Size DefaultSize
        {
            get { return DEFAULT_SIZE; }
        }
    }
}
