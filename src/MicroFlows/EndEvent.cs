/*
 * Represents the end point of a microflow path, a fixed 20x20 circle holding an optional
 * return-value expression and documentation text, both undo-aware. The return value is interpreted
 * against the microflow's ReturnType. GetMicroFlowExpressionContext and Postprocess build that
 * context the same way, and Check demands a value whenever the return type is not void. Variables
 * exposes the return value's variable references through a pointer that writes back via the
 * ReturnValue setter, plus the breakpoint's references. At most one sequence flow may arrive, from
 * the same collection, and nothing may leave. Breakpoint helpers join in the context menu,
 * postprocessing, usages, checks and drawing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

using Zenranix.Modeler.Common;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.MicroFlows
{
    [ModelClass("Microflows", "EndEvent")]
    public class EndEvent : MicroFlowObject, IUseVariables, ICopyable, IDeletable, IHasContext, ICustomPropertiesProvider,
            IDocumentedObject, IPostprocess
    {
        private const int DEFAULT_WIDTH = 20;
        private const int DEFAULT_HEIGHT = 20;
        /// <summary>
        /// This static 3px pen is the object returned by DefaultBorderPen.
        /// </summary>
        private static readonly Pen borderPen = new Pen(Brushes.Black, 3F);
        private static readonly Size DEFAULT_SIZE = new Size(DEFAULT_WIDTH, DEFAULT_HEIGHT);

        private readonly UndoAware<MicroFlowExpression> _returnValue;
        private readonly UndoAware<string> _documentation;

        public EndEvent(MicroFlowObjectCollection collection, Point position)
            : base(collection, position, DEFAULT_SIZE)
        {
            // A null return value means none has been set. Check only treats this as an error when
            // the microflow's return type is not void.
            _returnValue = new UndoAware<MicroFlowExpression>(this, null);
            _documentation = new UndoAware<string>(this, "");
        }

        public EndEvent(MicroFlowObjectCollection collection)
            : this(collection, new Point(0, 0))
        {
        }

        public override Pen DefaultBorderPen
        {
            get { return borderPen; }
        }

        internal override bool IsResizable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The property grid is built from an EndEventPropertyGridForm wrapping this event.
        /// </summary>
        public ICustomTypeDescriptor GetCustomProperties()
        {
            return PropertiesControl.GetCustomTypeDescriptor(new EndEventPropertyGridForm(this), this);
        }

        [ModelProperty("ReturnValue", RetentionType.DisplayNameOnly)]
        public MicroFlowExpression ReturnValue
        {
            get
            {
                return _returnValue.Value;
            }

            set
            {
                this.PropDo(
                    "return value", x => x._returnValue.Value = value);
            }
        }

        public string Documentation
        {
            get
            {
                return _documentation.Value;
            }

            set
            {
                this.PropDo(
                    "documentation", x => x._documentation.Value = value);
            }
        }

        public MicroFlowExpressionContext GetMicroFlowExpressionContext()
        {
            var currentDataTypes = new List<DataType>();
            // The expected data types array holds exactly one entry, the enclosing microflow's
            // return type.
            currentDataTypes.Add(this.GetMicroflow().ReturnType);

            return new MicroFlowExpressionContext(this, false, this.ScopeVariables, currentDataTypes.ToArray()); 
        }

        /// <summary>
        /// A sequence flow with an origin is rejected when another incoming sequence flow already
        /// holds the first slot. It is also rejected when its origin lies in a different
        /// collection. Any other flow, or a sequence flow without an origin, is accepted. For
        /// example, with flow F from A already connected, a new flow G from B is refused because
        /// incomingFlows[0] is F, while re-checking F itself passes.
        /// </summary>
        internal override bool AcceptsIncomingFlow(Flow flow)
        {
            var sequenceFlow = flow as SequenceFlow;

            var incomingFlows = GetIncomingSequenceFlows();
            if (sequenceFlow != null && sequenceFlow.Origin != null)
            {
                // Only one normal flow can connect
                if (incomingFlows.Count > 0 && incomingFlows[0] != sequenceFlow)
                    return false;
                if (sequenceFlow.Origin.Container != this.Container)
                {
                    return false;
                }

                // At this point the list is empty or starts with this flow. The test still rejects
                // any other incoming flow that comes from the same origin.
                return incomingFlows.All(incomingFlow => incomingFlow == flow || incomingFlow.Origin != flow.Origin);
            }
            return true;
        }

        internal override bool AcceptsOutgoingFlow(Flow flow)
        {
            return false;
        }

        internal override void EditProperties()
        {
            // The end event dialog runs inside a transaction labelled "edit end event".
            FormSpecUtil.ShowDialogInTransaction(new EndEventForm(this, this.ScopeVariables), this, "edit end event");
        }

        public override List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location)
        {
            List<ToolStripItem> menuItems = new List<ToolStripItem>();

            // The breakpoint entries are the only extra context-menu items.
            Breakpoint.AddContextMenuItems(this, menuItems);

            return menuItems;
        }

        public override string GetHelpPageName()
        {
            return "End+Event";
        }

        #region IPostprocess Members

        public void Postprocess()
        {
            // The return value is postprocessed only when it exists, in the same return-type
            // context as GetMicroFlowExpressionContext. The breakpoint condition is postprocessed
            // in every case.
            if (ReturnValue != null)
            {
                ReturnValue.PostProcess(new MicroFlowExpressionContext(this, false, this.ScopeVariables, new[] { this.GetMicroflow().ReturnType }));
            }
            Breakpoint.PostprocessCondition(this);
        }

        #endregion
        public override void CollectUsages(Usages usages)
        {
            if (ReturnValue != null)
            {
                ReturnValue.CollectUsages(this, usages, "");
            }
            Breakpoint.CollectUsages(this, usages);
        }

        public override void Check(Problems problems)
        {
            // For a void microflow, a return value that is set anyway is neither required nor
            // checked.
            if (this.GetMicroflow().ReturnType.Kind != DataTypeKind.Void)
            {
                if (ReturnValue == null)
                    problems.AddError("No return value specified.").At(this);
                else 
                    ReturnValue.Check(this, problems, "");   
            }

            // Placing an end event in a collection owned by a LoopedActivity is an error.
            if (this.Container.Container is LoopedActivity)
                problems.AddError("End events cannot be placed inside a loop.").At(this);

            Breakpoint.Check(this, problems);
        }

        public IEnumerable<Pointer<string>> Variables
        {
            get 
            { 
                // The pointer's getter and setter go through ReturnValue, so a variable rename
                // written back through it uses the undo-aware setter. The breakpoint's variables
                // are appended after the return value's.
                return MicroFlowExpression.GetVariables(this,PointerUtil.New(() => ReturnValue,v => ReturnValue = v)).Concat(Breakpoint.GetVariables(this)); 
            }
        }

        public ICopyable GetCopy()
        {
            return Replicator.MakeCopy<EndEvent>(this, this.Container, typeof(MicroFlowObjectCollection));
        }

        internal override bool Contains(Point point)
        {
            // Only points inside the ellipse count, so the corners of the bounding box are not
            // hits.
            GraphicsPath path = GetPath(GetRectangle());
            return path.IsVisible(point);
        }

        internal override GraphicsPath GetPath(Rectangle rect)
        {
            GraphicsPath p = new GraphicsPath();
            p.AddEllipse(rect);
            return p;
        }

        internal override void DragDraw(Graphics g, Size offset, Pen pen)
        {
            // The pen passed in is widened to 2 before the outline is drawn, and that change stays
            // on the caller's pen object.
            pen.Width = 2F;
            Rectangle newRect = GetRectangle(offset);
            Brush brush = new LinearGradientBrush(newRect, Color.White, Color.FromArgb(200, 20, 20), LinearGradientMode.Vertical);
            g.FillEllipse(brush, newRect);
            g.DrawEllipse(pen, newRect);
            // The label is chosen as follows. An enumeration value shows its name. A variable or
            // token shows its trimmed text. Any other expression shows its trimmed text, unless
            // that is over 10 characters, in which case it shows "Expression". For example,
            // "$Count + 1" (10 characters) is shown as is, while "$Count + 10" becomes
            // "Expression".
            string eventValue = "";
            if (ReturnValue != null)
            {
                if (ReturnValue.IsEnumerationValue)
                {
                    eventValue = ReturnValue.GetEnumerationValueName();
                }
                else if (ReturnValue.IsVariable || ReturnValue.IsToken)
                {
                    eventValue = ReturnValue.ToString().Trim();
                }
                else
                {
                    eventValue = ReturnValue.ToString().Trim();
                    if (eventValue.Length > 10)
                        eventValue = "Expression";
                }
            }
            VariableSourceUtil.StaticDragDraw(g, newRect, eventValue, Container.GetMicroflow().ReturnType);
            // The breakpoint image is placed 10px left of the right edge and 6px above the top
            // edge.
            Breakpoint.DrawBreakpointImage(this, g, newRect.Right - 10, newRect.Top - 6);
        }

        internal override Size DefaultSize
        {
            get { return DEFAULT_SIZE; }
        }
    }
}
