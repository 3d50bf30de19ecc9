/*
 * Represents a free-text note on a microflow canvas. Its caption is held in an UndoAware field,
 * and the setter routes every change through PropDo, including edits made in the edit dialog.
 * Flows can never end at an annotation; only an AnnotationFlow may start from it. The note is
 * drawn as a light-grey box with a bracket on its left edge and the caption laid out inside a
 * padded area. Hit testing, the outline path and the connection points all come from the same
 * rectangle. Check and CollectUsages are empty, so an annotation never reports problems or usages.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;

using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows
{
    [DefaultProperty("Caption")]
    [ModelClass("Microflows", "Annotation")]
    public class Annotation : MicroFlowObject, ICopyable, IDeletable, IHasMultilineCaption
    {
        /// <summary>
        /// PADDING is taken off every side of the text area in Draw. At the default 100x40 size
        /// this leaves 90x30 for the caption.
        /// </summary>
        private const int PADDING = 5;
        private const int DEFAULT_WIDTH = 100;
        private const int DEFAULT_HEIGHT = 40;
        private static readonly Pen borderPen = new Pen(Brushes.Black);
        private static readonly Font captionFont = new Font("Verdana", 8);
        private static readonly Brush captionBrush = Brushes.Black;
        /// <summary>
        /// This StringFormat is one static instance shared by all annotations. Draw sets its
        /// LineAlignment and tab stops again on every call.
        /// </summary>
        private static readonly StringFormat captionFormat = new StringFormat();
        private static readonly Size DEFAULT_SIZE = new Size(DEFAULT_WIDTH, DEFAULT_HEIGHT);

        /// <summary>
        /// The caption starts as an empty string, not null.
        /// </summary>
        private readonly UndoAware<string> caption;

        /// <summary>
        /// The point is passed unchanged to the base constructor together with the fixed
        /// DEFAULT_SIZE. Any later resizing is left to the base class.
        /// </summary>
        public Annotation(MicroFlowObjectCollection process, Point middlePoint)
            : base(process, middlePoint, DEFAULT_SIZE)
        {
            caption = new UndoAware<string>(this, "");
        }

        public Annotation(MicroFlowObjectCollection process)
            : this(process, new Point(0, 0))
        {
        }

        [Browsable(false)]
        public override Pen DefaultBorderPen
        {
            get
            {
                // Each call returns a new 1px black pen rather than the static borderPen.
                return new Pen(Brushes.Black, 1.0f);
            }
        }

        [ModelProperty("Caption", RetentionType.All)]
        [Editor(typeof(StringEditor), typeof(UITypeEditor))]
        public string Caption
        {
            get
            {
                return caption.Value;
            }

            set
            {
                // The lambda receives the annotation and writes the UndoAware value, under the
                // label "caption".
                this.PropDo("caption", (a => a.caption.Value = value));
            }
        }

        [Browsable(false)]
        internal override bool IsResizable
        {
            get
            {
                return true;
            }
        }

        internal virtual bool IsReachable()
        {
            return true;
        }

        internal virtual bool InScope(List<MicroFlowObject> scopeObjects)
        {
            return true;
        }

        internal override bool AcceptsIncomingFlow(Flow flow)
        {
            return false;
        }

        /// <summary>
        /// Only an AnnotationFlow can leave an annotation. Because AcceptsIncomingFlow always
        /// returns false, an annotation can only ever be the origin of a flow.
        /// </summary>
        internal override bool AcceptsOutgoingFlow(Flow flow)
        {
            if (flow is AnnotationFlow)
                return true;
            return false;
        }

        public ICopyable GetCopy()
        {
            return Replicator.MakeCopy<Annotation>(this, this.Container, typeof(MicroFlowObjectCollection));
        }

        public override void Delete()
        {
            // Removal is delegated to the owning container, which is given the annotation itself.
            Container.RemoveIncludingFlows(this);
        }

        public override bool CanBeDeleted()
        {
            return true;
        }

        internal override void EditProperties()
        {
            // The using block disposes the form. The caption changes only when the dialog returns
            // OK, and then goes through the Caption setter.
            using (StringEditorForm f = new StringEditorForm("Edit Annotation", this.Caption))
            {
                if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.Caption = f.Value;
                }
            }
        }

        public override string GetHelpPageName()
        {
            return "Annotation";
        }

        public override void Check(Problems problems)
        {
            // Nothing to do
        }

        public override void CollectUsages(Usages usages)
        {
            // Nothing to do
        }

        internal override bool Contains(Point point)
        {
            // Hit testing uses the full rectangle path at the current position, so clicks anywhere
            // inside the box, including the text, count.
            return GetPath(GetRectangle()).IsVisible(point);
        }

        internal override GraphicsPath GetPath(Rectangle rect)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(rect);
            return path;
        }

        internal override void DragDraw(Graphics g, Size offset, Pen pen)
        {
            // The pen argument is ignored. A dragged annotation is drawn exactly like a resting
            // one, just at the offset rectangle.
            Rectangle newRect = GetRectangle(offset);
            Draw(g, newRect);
        }

        internal override Size DefaultBezierVector(int connIndex)
        {
            return new Size(0, 0);
        }

        private void Draw(Graphics g, Rectangle rect)
        {
            // The text area is inset by PADDING on each side. A box narrower or shorter than 10
            // pixels gives it a negative width or height.
            Rectangle textRect = new Rectangle(rect.X + PADDING,
                rect.Y + PADDING,
                rect.Width - PADDING - PADDING,
                rect.Height - PADDING - PADDING);

            captionFormat.LineAlignment = StringAlignment.Center;
            g.FillRectangle(new SolidBrush(Color.FromArgb(240, 240, 240)), rect);

            // These three lines form an open bracket: a 20px stub along the top, the full left
            // edge, and a 20px stub along the bottom. No right edge is drawn.
            g.DrawLine(borderPen, rect.Location, new Point(rect.X + 20, rect.Y));
            g.DrawLine(borderPen, rect.Location, new Point(rect.X, rect.Bottom));
            g.DrawLine(borderPen, new Point(rect.X, rect.Y + rect.Height),
                new Point(rect.X + 20, rect.Bottom));

            // This sets a single tab stop 56 units from the start of each line, so tab characters
            // in the caption line up.
            float[] tabStops = new float[] { 56 };
            captionFormat.SetTabStops(0, tabStops);

            g.DrawString(Caption, captionFont, captionBrush, textRect, captionFormat);
        }

        internal override Size DefaultSize
        {
            get { return DEFAULT_SIZE; }
        }

        internal override List<Point> GetConnectionPoints()
        {
            return GetConnectionPoints(GetRectangle());
        }

        /// <summary>
        /// Returns four points: on the top and bottom edges at the middle point's X, and on the
        /// left and right edges at its Y. The middle point comes from RectangleUtil.GetMiddlePoint.
        /// </summary>
        internal override List<Point> GetConnectionPoints(Rectangle rect)
        {
            List<Point> points = new List<Point>();

            Point middle = RectangleUtil.GetMiddlePoint(rect);
            points.Add(new Point(middle.X, rect.Top));
            points.Add(new Point(middle.X, rect.Bottom));
            points.Add(new Point(rect.Left, middle.Y));
            points.Add(new Point(rect.Right, middle.Y));

            return points;
        }
    }
}
