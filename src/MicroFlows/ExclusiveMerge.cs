/*
 * Represents a merge node that joins several incoming paths into a single outgoing sequence flow.
 * Its default size, outline path, border pen and drawing all come from static members of
 * ExclusiveSplit; it differs only by an empty label and a dark red colour. The context menu offers
 * to insert the merge into a sequence flow lying under it, or to detach it from its flow. Check,
 * CollectUsages and RenameVariable do nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows
{
    [ModelClass("Microflows", "ExclusiveMerge")]
    [UINameAttribute("Merge")]
    public class ExclusiveMerge : MicroFlowObject, ICopyable, IDeletable, IUseVariable
    {
        private static Pen crossPen = new Pen(Brushes.Black);

        public ExclusiveMerge(MicroFlowObjectCollection process, Point middlePoint)
            : base(process, middlePoint, ExclusiveSplit.DEFAULT_SIZE)
        {
        }

        public ExclusiveMerge(MicroFlowObjectCollection process)
            : this(process, new Point(0, 0))
        {
        }

        public override List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location)
        {
            List<ToolStripItem> itemsToAdd = new List<ToolStripItem>();
            var insertItem = new ToolStripMenuItem("Insert in flow");

            // The merge's own rectangle is used to look for a flow under it. A result is kept only
            // if it is a SequenceFlow; anything else becomes null.
            var foundFlow = this.GetMicroflow().FindFlowAt(GetRectangle(), null) as SequenceFlow;

            // Insertion is enabled only when a sequence flow lies under the merge and that flow is
            // not already one of the merge's own incoming or outgoing flows.
            insertItem.Enabled = foundFlow != null
                && !GetOutgoingFlows().Contains(foundFlow)
                && !GetIncomingFlows().Contains(foundFlow);

            // The handler captures foundFlow as it was when the menu was built. It inserts the
            // merge at its middle point inside an undoable step labelled "insert merge in flow".
            insertItem.Click += delegate
            {
                UndoManager.Do(this.Container, "insert merge in flow",
                    () => foundFlow.InsertFlowObject(this.GetMiddlePoint(), this));
            };

            itemsToAdd.Add(insertItem);

            // Detaching runs DetachFromFlow directly, and the item is enabled only when
            // CanDetachFromFlow allows it.
            var detachItem = new ToolStripMenuItem("Detach from flow", null, (param0, param1) => this.DetachFromFlow());

            detachItem.Enabled = this.CanDetachFromFlow();
            itemsToAdd.Add(detachItem);

            return itemsToAdd;
        }

        internal override bool AcceptsIncomingFlow(Flow flow)
        {
            // Any number and type of incoming flows is accepted, annotation flows included.
            return true;
        }

        internal override bool AcceptsOutgoingFlow(Flow flow)
        {
            // Annotation flows may not leave a merge. A sequence flow is allowed when there are no
            // outgoing sequence flows yet, or when the single existing one is this same flow being
            // checked again.
            if (flow is AnnotationFlow)
                return false;

            var outGoingFlows = GetOutgoingSequenceFlows();
            return (outGoingFlows.Count == 0) ||
                (outGoingFlows.Count == 1 && outGoingFlows[0] == flow);
        }

        public override string GetHelpPageName()
        {
            return "Merge";
        }

        public virtual ICopyable GetCopy()
        {
            return Replicator.MakeCopy<ExclusiveMerge>(this, this.Container, typeof(MicroFlowObjectCollection));
        }

        public override void Check(Problems problems)
        {
        }

        public override void CollectUsages(Usages usages)
        {
        }

        #region IUseVariable Members

        public void RenameVariable(string oldName, string newName)
        {
        }

        #endregion

        internal override void DragDraw(Graphics g, Size offset, Pen pen)
        {
            Rectangle newRect = GetRectangle(offset);
            // An empty label is passed, so the merge draws ExclusiveSplit's shape with no text, in
            // dark red.
            ExclusiveSplit.StaticDragDraw(g, newRect, pen, "", Color.FromArgb(156, 54, 51));
        }

        public override Pen DefaultBorderPen
        {
            get
            {
                return ExclusiveSplit.StaticDefaultBorderPen;
            }
        }

        /// <summary>
        /// Unlike the 20x20 event markers, a merge can be resized.
        /// </summary>
        internal override bool IsResizable
        {
            get
            {
                return true;
            }
        }

        internal override Size DefaultSize
        {
            // The default size is shared with ExclusiveSplit, so both nodes start out the same
            // size.
            get { return ExclusiveSplit.DEFAULT_SIZE; }
        }

        internal override GraphicsPath GetPath(Rectangle rect)
        {
            return ExclusiveSplit.StaticGetPath(rect);
        }
    }
}
