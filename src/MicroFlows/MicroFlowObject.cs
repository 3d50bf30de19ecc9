/*
 * Base for elements placed in a microflow diagram. It keeps the variables in scope at the element
 * and finds flows by scanning the microflow's full flow list. It also computes the geometry used
 * for connecting, drawing and resizing. Positions are stored relative to the location of the
 * enclosing container and converted to absolute coordinates in GetMiddlePoint and SetMiddlePoint,
 * so rectangles, connection points and drag handles are all absolute. Structural edits (moving to
 * another container, detaching from a flow, resizing) each run inside one UndoManager.Do call, so
 * each undoes as a single step. Subclasses supply validation, flow acceptance, usages and the
 * border pen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Composition;

using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.MicroFlows.Actions;

namespace Zenranix.Modeler.MicroFlows
{
    [ModelClass("Microflows", "MicroflowObject"), 
    FocusObject]
    public abstract class MicroFlowObject : VisibleObject<MicroFlowObjectCollection>, IContextMenu, IMicroflowObject
    {
        /// <summary>
        /// Variables in scope at this element. The list starts empty and is exposed mutable through
        /// ScopeVariables.
        /// </summary>
        private readonly List<Variable> scopeVariables;
        public const int CONNECTION_POINT_DIAMETER = 8;
        private const int DRAG_HANDLE_SIZE = 8;
        /// <summary>
        /// Smallest size GetMinimumRectangle allows during a resize, unless a subclass overrides
        /// GetMinimumSize.
        /// </summary>
        private readonly Size MINIMUM_SIZE = new Size(20, 20);

        protected MicroFlowObject(MicroFlowObjectCollection container, Point middlePoint, Size size)
            : base(container, middlePoint, size)
        {
            scopeVariables = new List<Variable>();
        }

        [Browsable(false)]
        public List<Variable> ScopeVariables
        {
            get { return this.scopeVariables; }
        }

        /// <summary>
        /// Linear search by exact, case-sensitive name; returns the first match, or null when no
        /// scope variable has that name.
        /// </summary>
        public Variable FindScopeVariable(string variableName)
        {
            foreach (Variable v in this.ScopeVariables)
                if (v.Name == variableName)
                    return v;
            return null;
        }

        public virtual IList<string> GetUsedVariables()
        {
            return new List<string>();
        }

        public abstract void Check(Problems problems);

        internal virtual void OnDoubleClick()
        {
            this.EditProperties();
        }

        internal virtual void EditProperties()
        { }

        internal void MoveToProcess(MicroFlowObjectCollection process, Rectangle rect)
        {
            // Removing and re-adding happen in one undo step, so undo puts the object back in its
            // old container.
            UndoManager.Do(GetDocument(), "move " + Description.TypeAndName(this) +
                " to other process", delegate()
            {
                this.Container.RemoveMicroFlowObject(this);
                process.AddMicroFlowObject(this, rect);
            });
        }

        abstract internal bool AcceptsIncomingFlow(Flow flow);
        abstract internal bool AcceptsOutgoingFlow(Flow flow);

        public List<Flow> GetIncomingFlows()
        {
            var result = new List<Flow>();
            // Each flow query scans every flow of the microflow and builds a new list, so its cost
            // grows with the size of the microflow.
            foreach (var flow in this.Container.GetMicroflow().Flows)
            {
                if (flow.Destination == this)
                    result.Add(flow);
            }
            return result;
        }

        public List<Flow> GetOutgoingFlows()
        {
            List<Flow> result = new List<Flow>();
            foreach (var flow in this.Container.GetMicroflow().Flows)
            {
                if (flow.Origin == this)
                    result.Add(flow);
            }
            return result;
        }


        public List<SequenceFlow> GetIncomingSequenceFlows()
        {
            List<SequenceFlow> result = new List<SequenceFlow>();
            foreach (var flow in this.Container.GetMicroflow().GetSequenceFlows())
            {
                if (flow.Destination == this)
                    result.Add(flow);
            }
            return result;
        }

        public List<SequenceFlow> GetOutgoingSequenceFlows()
        {
            return GetOutgoingSequenceFlows(false);
        }

        public List<SequenceFlow> GetOutgoingSequenceFlows(bool excludeErrorFlows)
        {
            List<SequenceFlow> result = new List<SequenceFlow>();
            foreach (var flow in this.Container.GetMicroflow().GetSequenceFlows())
            {
                // With excludeErrorFlows set, error-handler flows are left out. For example, an
                // action with one normal and one error-handler outgoing flow then yields only the
                // normal flow.
                if (flow.Origin == this && (!excludeErrorFlows || !flow.IsErrorHandler()))
                    result.Add(flow);
            }
            return result;
        }
        
        public MicroflowBase GetMicroflow()
        {
            return this.Container.GetMicroflow();
        }

        /// <summary>
        /// True when obj is this object, or sits inside it at any depth of nested loops. For
        /// example, with an action inside loop L, L.Contains(action) finds that the action's
        /// container's container is L, and L.Contains(L) is true.
        /// </summary>
        internal bool Contains(MicroFlowObject obj)
        {
            if (obj == null)
                return false;
            if (this == obj)
                return true;
            var cont = obj.Container.Container;
            return cont is LoopedActivity && Contains(cont as LoopedActivity);
        }        
        
       

        /// <summary>
        /// Includes flows that start or end at any object nested inside this one, so for a loop it
        /// also returns the flows between its inner actions.
        /// </summary>
        internal IEnumerable<Flow> GetInvolvingFlows()
        {
            var result = new List<Flow>();
            foreach (var flow in this.Container.GetMicroflow().Flows)
            {
                if(Contains(flow.Origin) || Contains(flow.Destination))
                    result.Add(flow);
            }
            return result;
        }

        /// <summary>
        /// Exactly one incoming and one outgoing sequence flow are required, so that the two
        /// neighbours can be joined directly.
        /// </summary>
        internal bool CanDetachFromFlow() 
        {
            return GetIncomingSequenceFlows().Count == 1 &&
                   GetOutgoingSequenceFlows().Count == 1;
        }

        internal void DetachFromFlow()
        {
            UndoManager.Do(this, string.Format("detach {0} from flow", Description.Type(this, true)), 
                delegate()
                {
                    //we CanDetachFromFlow so there are exactly one flow coming in and one flow coming out
                    var incoming = this.GetIncomingSequenceFlows()[0];
                    var outgoing = this.GetOutgoingSequenceFlows()[0];
                    // The incoming flow is rerouted to the outgoing flow's destination, at that
                    // element's connection point nearest to the incoming flow's origin point. The
                    // outgoing flow is then removed, so no sequence flow touches this object
                    // afterwards.
                    int newConnIndex = ComputeConnectionIndex(incoming.Origin, incoming.OriginConnectionIndex,
                                                              outgoing.Destination, outgoing.Destination.GetRectangle());
                    incoming.SetDestination(outgoing.Destination, newConnIndex);          
                    this.GetMicroflow().RemoveFlow(outgoing);
            });
        }

        public override void Delete()
        {
            Delete(true);
        }

        public void Delete(bool tryToDetach)
        {
            // Detaching happens only when both conditions hold; otherwise the object is removed
            // together with its flows, which leaves the neighbours unconnected.
            if (CanDetachFromFlow())
            {
                if (tryToDetach) 
                    DetachFromFlow();
            }
            this.Container.RemoveIncludingFlows(this);
        }

        public override bool CanBeDeleted()
        {
            return true;
        }

        public virtual List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location)
        {
            return new List<ToolStripItem>();
        }

        internal virtual void CheckSecurity(ISecurityCheckInfo info)
        {
        }

        protected virtual Size GetMinimumSize()
        {
            return this.MINIMUM_SIZE;
        }

        [Browsable(false)]
        internal override bool IsMovable
        {
            get { return true; }
        } 

        /// <summary>
        /// During a resize, returns the smallest allowed rectangle. It is centred on the current
        /// middle point, or anchored at the corner opposite the dragged handle. For example, with a
        /// previous rectangle (0,0,100,60), a 20x20 minimum and the TopLeft handle, the location is
        /// (80,40), which keeps the bottom-right corner at (100,60). BottomRight and any other
        /// handle keep the top-left location.
        /// </summary>
        internal virtual Rectangle GetMinimumRectangle(bool keepMiddlePoint, DragHandle handle)
        {
            Rectangle prevRect = GetRectangle();
            Rectangle rect;
            Size min = GetMinimumSize();
            if (keepMiddlePoint)
            {
                rect = Util.GetRectangle(GetMiddlePoint(), min);
            }
            else
            {
                rect = new Rectangle(prevRect.Location, min);
                switch (handle)
                {
                    case DragHandle.TopLeft:
                        rect.Location = new Point(prevRect.Right - min.Width, prevRect.Bottom - min.Height);
                        break;
                    case DragHandle.TopRight:
                        rect.Location = new Point(prevRect.Left, prevRect.Bottom - min.Height);
                        break;
                    case DragHandle.BottomLeft:
                        rect.Location = new Point(prevRect.Right - min.Width, prevRect.Top);
                        break;
                    case DragHandle.BottomRight:
                        break;
                }
            }
            return rect;
        }

        /// <summary>
        /// Default curve direction at each connection point, 15 units outward: index 0 (top) points
        /// up, 1 right, 2 down and 3 left. Any other index gives a zero vector.
        /// </summary>
        internal override Size DefaultBezierVector(int connIndex)
        {  
            Size result = new Size(0,0);
            switch(connIndex)
            {
                case 0: result.Height = -15; break;
                case 1: result.Width = 15;  break;
                case 2: result.Height = 15; break;
                case 3: result.Width = -15; break;
            }
            return result;
        }

        internal override List<Point> GetConnectionPoints()
        {
            return GetConnectionPoints(GetRectangle());
        }

        /// <summary>
        /// Connection points are always listed in this order: top middle, right middle, bottom
        /// middle, left middle. Flow connection indices and DefaultBezierVector depend on this
        /// order.
        /// </summary>
        internal override List<Point> GetConnectionPoints(Rectangle rect)
        {
            var result = new List<Point>();
            Point middlePoint = Util.GetMiddlePoint(rect);
            result.Add(new Point(middlePoint.X, rect.Top));
            result.Add(new Point(rect.Right, middlePoint.Y));
            result.Add(new Point(middlePoint.X, rect.Bottom));
            result.Add(new Point(rect.Left, middlePoint.Y));
            return result;
        }

        // middlepoints for flow objects are relative to the top left, 
         // so we need to compute the absolute middle point
        public override Point GetMiddlePoint()
        {
            // For example, a relative middle point (50,30) inside a container located at (200,100)
            // gives the absolute point (250,130).
            Point p = this.RelativeMiddlePoint;
            return new Point(p.X + this.Container.Container.Location.X,
                             this.RelativeMiddlePoint.Y + this.Container.Container.Location.Y);
        }

        internal override void SetMiddlePoint(Point p)
        {
            // This is the inverse of GetMiddlePoint: the container location is subtracted, so
            // GetMiddlePoint returns p again.
            this.RelativeMiddlePoint = new Point(p.X - this.Container.Container.Location.X,
                                                 p.Y - this.Container.Container.Location.Y);
        }

        internal Point GetConnectionPoint(Rectangle rect, int connIndex)
        {
            return GetConnectionPoints(rect)[connIndex];
        }

        internal static int ComputeConnectionIndex(MicroFlowObject origin, int originConnIndex, 
            MicroFlowObject newFlowObj, Rectangle rect)
        {
            // compute distance between origin conn point and all new destination conn points, take nearest conn index
            double minDist = Double.PositiveInfinity;
            int minConnPoint = 0;
            Point originPoint = origin.GetConnectionPoints()[originConnIndex];
            var destPoints = newFlowObj.GetConnectionPoints(rect);
            for (int i = 0; i < destPoints.Count; i++)
            {
                double newDist = Distance.ToPoint(originPoint, destPoints[i]);
                // The strict comparison means that when two connection points are equally near,
                // the lower index is kept.
                if (newDist < minDist)
                {
                    minConnPoint = i;
                    minDist = newDist;
                }
            }
            return minConnPoint;
        }

        public void DrawConnectionPoint(Graphics g, int connIndex, bool active, int zoomPercentage)
        {
            // The diameter is converted for the zoom percentage, and half of it centres the circle
            // on the connection point. Active points are filled gray, others white, and both get a
            // gray outline.
            int diameter = Util.UnZoomLength(zoomPercentage, CONNECTION_POINT_DIAMETER);
            int offset = diameter / 2;
            var p = GetConnectionPoints()[connIndex];
            g.FillEllipse(active ? Brushes.Gray : Brushes.White,
                                 p.X - offset, p.Y - offset, diameter, diameter);
            g.DrawEllipse(Pens.Gray,
                                 p.X - offset, p.Y - offset, diameter, diameter);
        }

        #region Dragging/resizing: drag handles, and find drag handle
        public DragHandle FindDragHandle(Point point, int zoomPercentage)
        {
            // The hit radius is the handle size plus 2, converted for the zoom percentage. Corners
            // are tested in a fixed order, so when handles overlap on a small element the first
            // corner in range wins.
            int handleSize = Util.UnZoomLength(zoomPercentage, DRAG_HANDLE_SIZE + 2);
            if (Util.Distance(Util.GetMiddlePoint(GetTopLeftHandle(zoomPercentage)), point) < handleSize)
                return DragHandle.TopLeft;
            if (Util.Distance(Util.GetMiddlePoint(GetTopRightHandle(zoomPercentage)), point) < handleSize)
                return DragHandle.TopRight;
            if (Util.Distance(Util.GetMiddlePoint(GetBottomLeftHandle(zoomPercentage)), point) < handleSize)
                return DragHandle.BottomLeft;
            if (Util.Distance(Util.GetMiddlePoint(GetBottomRightHandle(zoomPercentage)), point) < handleSize)
                    return DragHandle.BottomRight;
            return DragHandle.None;
        }

        // returns the grey drag handles for the (possibly zoomed) rectangle 
        // the given element is drawn inside
        internal Rectangle GetHandle(DragHandle handle, int zoomPercentage)
        {
            switch (handle)
            {
                case DragHandle.TopLeft:
                    return GetTopLeftHandle(zoomPercentage);
                case DragHandle.TopRight:
                    return GetTopRightHandle(zoomPercentage);
                case DragHandle.BottomLeft:
                    return GetBottomLeftHandle(zoomPercentage);
                case DragHandle.BottomRight:
                // Any other value, including None, gives the bottom-right handle.
                default:
                    return GetBottomRightHandle(zoomPercentage);
            }
        }

        private Rectangle GetTopLeftHandle(int zoomPercentage)
        {
            Rectangle rect = GetRectangle();
            int handleSize = Util.UnZoomLength(zoomPercentage, DRAG_HANDLE_SIZE);
            // Each handle is a square of handleSize placed just outside its corner of the
            // rectangle.
            return new Rectangle(rect.X - handleSize, rect.Y - handleSize, handleSize, handleSize);
        }

        private Rectangle GetTopRightHandle(int zoomPercentage)
        {
            Rectangle rect = GetRectangle();
            int handleSize = Util.UnZoomLength(zoomPercentage, DRAG_HANDLE_SIZE);
            return new Rectangle(rect.Right, rect.Y - handleSize, handleSize, handleSize);
        }

        private Rectangle GetBottomLeftHandle(int zoomPercentage)
        {
            Rectangle rect = GetRectangle();
            int handleSize = Util.UnZoomLength(zoomPercentage, DRAG_HANDLE_SIZE);
            return new Rectangle(rect.X - handleSize, rect.Y + this.Size.Height, handleSize, handleSize);
        }

        private Rectangle GetBottomRightHandle(int zoomPercentage)
        {
            Rectangle rect = GetRectangle();
            int handleSize = Util.UnZoomLength(zoomPercentage, DRAG_HANDLE_SIZE);
            return new Rectangle(rect.Right, rect.Y + this.Size.Height, handleSize, handleSize);
        }
        #endregion

        internal virtual void Resize(Rectangle outlineRectangle, DragHandle nearestHandle, bool shiftPressed)
        {
            // Size, position and front-ordering change as one undo step. The Size setter replaces
            // any size under 20 in either dimension with DefaultSize.
            UndoManager.Do(this.Container, "resize flow object", delegate()
                                                                      {
                                                                          this.Size = outlineRectangle.Size;
                                                                          this.SetMiddlePoint(Util.GetMiddlePoint(outlineRectangle));
                                                                          Container.MoveToFront(this, outlineRectangle);
                                                                      });
        }

        /// <summary>
        /// The visited set stops the walk at objects already seen, so loops in the flow graph
        /// cannot recurse forever. The base object adds no action of its own and only follows every
        /// outgoing flow, error-handler flows included. SelectMany is lazy, so the set fills only
        /// as the result is enumerated.
        /// </summary>
        public IEnumerable<MicroflowAction> GetActionsDepthFirst(HashSet<MicroFlowObject> visitedObjects)
        {
            if(!visitedObjects.Add(this))
                return Enumerable.Empty<MicroflowAction>();
            return GetActionsDepthFirstInner(visitedObjects);
        }

        protected virtual IEnumerable<MicroflowAction> GetActionsDepthFirstInner(HashSet<MicroFlowObject> visitedObjects)
        {
            return GetOutgoingFlows().SelectMany(flow => flow.Destination.GetActionsDepthFirst(visitedObjects));
        }

        public abstract void CollectUsages(Usages usages);

        [Browsable(false)]
        public abstract Pen DefaultBorderPen { get; }
    }
}
