/*
 * Base for the rounded-rectangle activities in a microflow diagram. Its context menu can insert an
 * unconnected activity into the sequence flow under it, or detach it from a flow. It offers four
 * side-midpoint connection points, each with an outward default curve vector. A rounded outline
 * built by GetPath also serves as the hit-test shape, and new activities default to 80 by 60.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows {
    [ModelClass("Microflows", "Activity")]
    public abstract class Activity : MicroFlowObject {

        protected Activity(MicroFlowObjectCollection container, Point middlePoint, Size size)
            : base(container, middlePoint, size) {
        }

        protected Activity(MicroFlowObjectCollection container, Point middlePoint)
            : this(container, middlePoint, DEFAULT_SIZE) {
        }

        public override List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location) {
            SequenceFlow foundFlow;

            var result = new List<ToolStripItem>();
            List<SequenceFlow> inFlows = GetIncomingSequenceFlows();
            List<SequenceFlow> outFlows = GetOutgoingSequenceFlows();
            var insertInFlow = new ToolStripMenuItem("Insert in flow");
            var loopedActivity = this as LoopedActivity;
            // A looped activity passes its internal flows to the flow search, while other
            // activities pass null.
            if (loopedActivity != null)
                foundFlow = GetMicroflow().FindFlowAt(GetRectangle(), loopedActivity.GetInternalFlows()) as SequenceFlow;
            else
                foundFlow = GetMicroflow().FindFlowAt(GetRectangle(), null) as SequenceFlow;
            // Insertion is offered only when a flow lies under the activity's rectangle and the
            // activity has no incoming or outgoing flows yet.
            insertInFlow.Enabled = foundFlow != null && !inFlows.Any() && !outFlows.Any();
            // The handler uses the flow found when the menu was built, not one looked up at click
            // time.
            insertInFlow.Click += (s, e) => {
                // The insertion runs inside UndoManager.Do on the container, under the description
                // "insert activity in flow".
                UndoManager.Do(Container, "insert activity in flow", () => {
                    InsertFlowObject(foundFlow);
                });
            };
            result.Add(insertInFlow);
            var detachFromFlow = new ToolStripMenuItem("Detach from flow", null, (s, e) => {
                DetachFromFlow();
            });

            detachFromFlow.Enabled = CanDetachFromFlow();
            result.Add(detachFromFlow);


            return result;
        }

        private void InsertFlowObject(SequenceFlow flow) {
            // Does nothing when no flow was found under the activity.
            if (flow != null)
                flow.InsertFlowObject(GetMiddlePoint(), this);
        }

        [Browsable(false)]
        internal override bool IsResizable {
            get { return true; }
        }

        /// <summary>
        /// Points run top, right, bottom, left at each side's midpoint, and this index order
        /// matches the cases in DefaultBezierVector. For example, rect (0,0,80,60) gives (40,0),
        /// (80,30), (40,60) and (0,30).
        /// </summary>
        internal override List<Point> GetConnectionPoints(Rectangle rect) {
            var result = new List<Point>();
            Point middle = rect.GetMiddlePoint();
            result.Add(new Point(middle.X, rect.Top));
            result.Add(new Point(rect.Right, middle.Y));
            result.Add(new Point(middle.X, rect.Bottom));
            result.Add(new Point(rect.X, middle.Y));
            return result;
        }

        /// <summary>
        /// Each vector points 30 pixels outward from its side, and any index outside 0 to 3 gives a
        /// zero vector.
        /// </summary>
        internal override Size DefaultBezierVector(int connIndex) {
            var result = new Size(0, 0);
            switch (connIndex) {
                case 0: result.Height = -30; break; // top
                case 1: result.Width = 30; break; // right
                case 2: result.Height = 30; break; // bottom
                case 3: result.Width = -30; break; // left
            }
            return result;
        }

        internal override bool Contains(Point point) {
            // Hit testing uses the same rounded outline as GetPath, so a point in a cut-off corner
            // is not contained.
            return this.GetPath(this.GetRectangle()).IsVisible(point);
        }

        internal override GraphicsPath GetPath(Rectangle rect) {

            var path = new GraphicsPath();
            // Four quarter arcs go clockwise from the top-left corner, and AddArc joins
            // consecutive arcs with straight edges.
            path.AddArc(rect.X, rect.Y, roundingRadius, roundingRadius, 180, 90);
            path.AddArc(rect.Right - roundingRadius, rect.Y, roundingRadius, roundingRadius, 270, 90);
            path.AddArc(rect.Right - roundingRadius, rect.Bottom - roundingRadius, roundingRadius, roundingRadius, 0, 90);
            path.AddArc(rect.X, rect.Bottom - roundingRadius, roundingRadius, roundingRadius, 90, 90);
            // Closes the left edge from the bottom-left arc up to the top-left arc's start, 10
            // pixels below the top.
            path.AddLine(rect.X, rect.Bottom - roundingRadius, rect.X, rect.Y + 10);
            return path;
        }

        internal override Size DefaultSize {
            get { return DEFAULT_SIZE; }
        }

        protected static readonly Font captionFont = new Font("Verdana", 8f);
        protected static readonly Brush captionBrush = Brushes.Black;
        protected static readonly StringFormat captionFormat = new StringFormat {
            LineAlignment = StringAlignment.Center
        };

        private const int roundingRadius = 20; // exactly twice the corner radius
        protected const int PADDING = 5;
        private static readonly Size DEFAULT_SIZE = new Size(80, 60);
        private const int DEFAULT_WIDTH = 80;
        private const int DEFAULT_HEIGHT = 60;
    }
}
