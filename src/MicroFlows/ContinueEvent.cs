/*
 * Represents a continue marker with the same fixed 20x20 circular shape and flow rules as
 * BreakEvent. Flows may arrive but never leave. Incoming sequence flows must start in the same
 * object collection, and annotation flows are always allowed. Check reports an error unless the
 * collection's owner is a LoopedActivity. DragDraw paints a blue-grey gradient disc with an inner
 * ring.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.MicroFlows
{
   [ModelClass("Microflows", "ContinueEvent")]
    public class ContinueEvent : MicroFlowObject, ICopyable, IDeletable
    {
        private static readonly Pen borderPen = new Pen(Brushes.Black, 1.0F);
        private static Pen highlightPen = new Pen(Brushes.Blue, 2.0F);
        /// <summary>
        /// DEFAULT_SIZE is built from these values once at type initialisation. Changing
        /// DEFAULT_WIDTH or DEFAULT_HEIGHT afterwards leaves it as it was.
        /// </summary>
        public static int DEFAULT_WIDTH = 20;
        public static int DEFAULT_HEIGHT = 20;
        public static Size DEFAULT_SIZE = new Size(DEFAULT_WIDTH, DEFAULT_HEIGHT);

        public ContinueEvent(MicroFlowObjectCollection process, Point position)
            : base(process, position, DEFAULT_SIZE)
        {
        }

        public ContinueEvent(MicroFlowObjectCollection process)
            : this(process, new Point(0, 0))
        {
        }

        /// <summary>
        /// A continue marker cannot be resized and keeps its 20x20 size.
        /// </summary>
        internal override bool IsResizable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// An AnnotationFlow is accepted without further checks. A SequenceFlow must have an origin
        /// inside this event's own collection, which stops paths from outside the loop body
        /// connecting here. Any other flow is refused, and there is no limit on how many arrive.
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
            return "Continue+Event";
        }
        public virtual ICopyable GetCopy()
        {
            return Replicator.MakeCopy<ContinueEvent>(this, this.Container, typeof(MicroFlowObjectCollection));
        }

        public override void Check(Problems problems)
        {
            // The collection's owner must be a LoopedActivity. A continue event anywhere else gets
            // an error attached to it.
            if (!(this.Container.Container is LoopedActivity))
                problems.AddError("Continue events can only be used in loops.").At(this);
        }

        public override void CollectUsages(Usages usages)
        {}

        public override Pen DefaultBorderPen
        {
            get
            {
                return new Pen(Brushes.Black, 1.0F);
            }
        }


        /// <summary>
        /// Both the drawn outline and the shape path are the ellipse inscribed in the rectangle.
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
            // The ring is 4px inside the outer circle on every side. It is sized from this.Size,
            // giving 12x12 at the default 20x20.
            Rectangle innerRect = new Rectangle(newRect.X + 4, newRect.Y + 4, this.Size.Width - 8, this.Size.Height - 8);
            Brush b = new LinearGradientBrush(newRect, Color.White, Color.FromArgb(200, 210, 220), LinearGradientMode.Vertical);
            g.FillEllipse(b, newRect);

            // The outer outline uses the caller's pen; the inner ring uses the static 1px black
            // pen.
            g.DrawEllipse(pen, newRect);
            g.DrawEllipse(borderPen, innerRect);
        }

        internal override Size DefaultSize
        {
            get { return DEFAULT_SIZE; }
        }
    }
}
