/*
 * Models a diamond-shaped microflow split that sends control down one outgoing sequence flow,
 * chosen by a boolean or enumeration condition. Its condition, caption, documentation and error
 * handling type live in UndoAware wrappers, and every setter goes through UndoManager.PropDo so
 * edits can be undone. GetCaseValues derives the values the condition can produce.
 * IsValidCaseValue and CheckFlows compare those values against the case values on outgoing flows.
 * One static diamond path serves hit testing and drawing.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.MicroFlows.Flows.Splits;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using System;
using Zenranix.Modeler.Utility.Forms;
using System.Windows.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;
using ToolStripItem = System.Windows.Forms.ToolStripItem;
using ToolStripMenuItem = System.Windows.Forms.ToolStripMenuItem;

namespace Zenranix.Modeler.MicroFlows
{
	[ModelClass("Microflows", "ExclusiveSplit")]
	public sealed class ExclusiveSplit : MicroFlowObject, ISplit, ICanThrowError, ICopyable, IDeletable, ICustomPropertiesProvider, IUseVariables, Projects.IPostprocess
	{
        /// <summary>
        /// Icon shown on the "Set error handling..." context menu item.
        /// </summary>
        private static readonly Image imgError = Resources.error;

        /// <summary>
        /// Shared by every split and used only by StaticDragDraw to render captions.
        /// </summary>
        private static readonly Font captionFont = new Font("Verdana", 8);
        private static readonly Brush captionBrush = Brushes.Black;

        /// <summary>
        /// Passed to the base constructor and returned by DefaultSize, so new splits start 60 wide
        /// and 40 high.
        /// </summary>
        public static readonly Size DEFAULT_SIZE = new Size(60, 40);
        private const int DEFAULT_WIDTH = 60;
        private const int DEFAULT_HEIGHT = 40;

        /// <summary>
        /// Inset of the caption box inside the drawing rectangle: a 60x40 split gets a 50x30
        /// caption area offset by 5 on each side.
        /// </summary>
        private const int PADDING = 5;

        /// <summary>
        /// Each wrapper is bound to this object; the property setters below change them only inside
        /// UndoManager.PropDo so the change is recorded for undo.
        /// </summary>
        private readonly UndoAware<string> _documentation;
        private readonly UndoAware<string> _caption;
        private readonly UndoAware<ErrorHandlingType> _errorHandlingType;
        private readonly UndoAware<SplitCondition> _splitCondition;

		public ExclusiveSplit(MicroFlowObjectCollection container, System.Drawing.Point middlePoint)
			: base(container, middlePoint, ExclusiveSplit.DEFAULT_SIZE)
		{
		    // New splits start with an expression-based condition, Rollback error handling and an
		    // empty caption and documentation.
		    _splitCondition = new UndoAware<SplitCondition>(this, new ExpressionSplitCondition(this));
            _documentation = new UndoAware<string>(this, "");
            _caption = new UndoAware<string>(this, "");
		    _errorHandlingType = new UndoAware<ErrorHandlingType>(this, ErrorHandlingType.Rollback);
		}

		/// <summary>
		/// Places the split's middle point at (0,0).
		/// </summary>
		public ExclusiveSplit(MicroFlowObjectCollection container)
			: this(container, new System.Drawing.Point(0, 0))
		{
		}


        /// <summary>
        /// Replacing the condition changes ConditionType and therefore GetCaseValues, so case
        /// values on existing outgoing flows may stop matching; Check reports that afterwards.
        /// </summary>
        [ModelProperty("SplitCondition", RetentionType.Required)]
        public SplitCondition SplitCondition
        {
            get
            {
                return _splitCondition.Value;
            }
            set
            {
                UndoManager.PropDo(this, "split condition", () =>
                {
                    _splitCondition.Value = value;
                });
            }
        }

        /// <summary>
        /// Read from the current condition on every access, so it always follows the latest
        /// SplitCondition.
        /// </summary>
        public DataType ConditionType
        {
            get { return this.SplitCondition.Type; }
        }

        /// <summary>
        /// When non-empty, the caption is drawn centred inside the diamond by StaticDragDraw.
        /// </summary>
        [UINameProperty]
        [ModelProperty("Caption", RetentionType.Required)]
        public String Caption
        {
            get
            {
                return _caption.Value;
            }
            set
            {
                UndoManager.PropDo(this, "caption", () =>
                {
                    _caption.Value = value;
                });
            }
        }
 
        public String Documentation
        {
            get { return _documentation.Value; }
            set
            {
                UndoManager.PropDo(this, "documentation", () => { _documentation.Value = value; });
            }
        }
        /// <summary>
        /// Boolean conditions give exactly "true" and "false". A resolved enumeration gives one
        /// case per value plus the "(empty)" default, so values A and B give {A, B, (empty)}. Any
        /// other type, or an enumeration that cannot be resolved, gives an empty set. Set
        /// membership depends on how CaseValue defines equality.
        /// </summary>
        public HashSet<CaseValue> GetCaseValues()
        {
            HashSet<CaseValue> caseValues = new HashSet<CaseValue>();
            if (ConditionType.Kind == DataTypeKind.Boolean)
            {
                    caseValues.Add(new EnumerationCase("true"));
                    caseValues.Add(new EnumerationCase("false"));
            }
            else if (ConditionType.IsEnumeration)
            {
                    EnumerationIdentifier enumId = ConditionType.EnumerationId;
                    // A null identifier skips resolution, which leaves the set empty.
                    Enumeration enumeration = enumId == null ? null : IdentifierUtil.Resolve<Enumeration>(enumId, this);

                    if (enumeration != null)
                    {
                        foreach (EnumerationValue name in enumeration.Values)
                        {
                            caseValues.Add(new EnumerationCase(name.Name));
                        }
                        
                        // Only enumerations get the default case; booleans never include
                        // "(empty)".
                        caseValues.Add(DefaultCaseValue);
                    }
            }
            return caseValues;
        }
        /// <summary>
        /// A new instance is built on each access, so lookups rely on value equality, not reference
        /// identity.
        /// </summary>
        private static CaseValue DefaultCaseValue
        {
            get { return new EnumerationCase("(empty)"); }
        }

        /// <summary>
        /// An unknown condition type accepts any value. Otherwise the value must belong to
        /// GetCaseValues, and no more than one outgoing flow may already carry it. A single
        /// existing carrier passes, so the flow being edited does not clash with itself; two flows
        /// both carrying "true" fail.
        /// </summary>
        public Result IsValidCaseValue(CaseValue caseValue)
        {
            DataType conditionType = ConditionType;
            if (conditionType.IsUnknown)
            {
                return Result.Success();
            }

            List<SequenceFlow> sequenceFlows = GetOutgoingSequenceFlows();
            HashSet<CaseValue> caseValues = GetCaseValues();

            if (!caseValues.Contains(caseValue))
                return Result.Failure("Value must be of type " + conditionType + ".");
            
            // Set on the first matching flow; a second match means a duplicate.
            bool valueUsed = false;
            foreach (SequenceFlow flow in sequenceFlows)
            {
                if (flow.CaseValue.Equals(caseValue))
                {
                    if (valueUsed)
                    {
                        return Result.Failure("Value is already handled by another sequence flow.");
                    }
                    valueUsed = true;
                }
            }
            return Result.Success();
        }

		public override string GetHelpPageName()
		{
			return "Exclusive+Split";
		}

		/// <summary>
		/// Edits made in the form are grouped in one transaction labelled "edit exclusive split".
		/// </summary>
		internal override void EditProperties()
		{
		    var form = new ExclusiveSplitForm(this, ScopeVariables);
            form.ShowDialogInTransaction(this, "edit exclusive split");
		}

        /// <summary>
        /// Builds the menu in a fixed order: an optional "Go to rule" item for rule-based
        /// conditions, error handling, a separator, breakpoint items, another separator, then
        /// insert and detach.
        /// </summary>
        public override List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, System.Drawing.Point location)
        {
            List<ToolStripItem> menuContextItems = new List<ToolStripItem>();
            RuleSplitCondition ruleSplitCondition = this.SplitCondition as RuleSplitCondition;
            ToolStripMenuItem goToRuleItem;
            if (ruleSplitCondition != null)
            {
                // Starts as a plain item, is replaced by a clickable one when the rule resolves,
                // and otherwise stays disabled.
                goToRuleItem = new ToolStripMenuItem("Go to rule");
                Rule rule = ruleSplitCondition.RuleCall.Microflow;
                if (rule != null)
                {
                    goToRuleItem = new ToolStripMenuItem("Go to rule", ImageRegistry.Get(rule), delegate
                    {
                        DocumentUtil.Edit(rule, null, false);
                    });
                }
                else
                {
                    goToRuleItem.Enabled = false;
                }
                menuContextItems.Add(goToRuleItem);
            }
            var setErrorHandlingContextItem = new ToolStripMenuItem("Set error handling...", imgError, (s, e) =>
            {
                // The form is disposed once its dialog closes.
                using (var form = new SetErrorHandlingForm(this))
                    form.ShowDialog();
            });
            
            menuContextItems.Add(setErrorHandlingContextItem);

            menuContextItems.Add(new ToolStripSeparator());

            Breakpoint.AddContextMenuItems(this, menuContextItems);

            menuContextItems.Add(new System.Windows.Forms.ToolStripSeparator());
            System.Windows.Forms.ToolStripMenuItem insertInFlowItem = new System.Windows.Forms.ToolStripMenuItem("Insert in flow");
            // Looks for a flow lying under the split's rectangle. Insertion is enabled only when
            // such a sequence flow exists and is not already connected to this split.
            SequenceFlow foundFlow = GetMicroflow().FindFlowAt(GetRectangle(), null) as SequenceFlow;
            insertInFlowItem.Enabled = foundFlow != null && !GetOutgoingFlows().Contains(foundFlow) && !GetIncomingFlows().Contains(foundFlow);
            insertInFlowItem.Click += delegate(object param0, EventArgs param1)
            {
                // Insertion is recorded as one undoable step on the container.
                UndoManager.Do(Container, "insert split in flow", () =>
                {
                    if(foundFlow != null)
                        foundFlow.InsertFlowObject(GetMiddlePoint(), this);
                });
            };
            menuContextItems.Add(insertInFlowItem);

            var detachItem = new ToolStripMenuItem("Detach from flow", null, delegate
            {
                DetachFromFlow();
            });
            // Enabled state comes from CanDetachFromFlow at the moment the menu is built.
            detachItem.Enabled = CanDetachFromFlow();
            menuContextItems.Add(detachItem);
            return menuContextItems;
        }

        /// <summary>
        /// Annotation flows are always accepted, and no more than one sequence flow may come in. If
        /// a different flow is already incoming, a new one is rejected. The existing incoming flow
        /// is kept only while its origin stays in this container. With no incoming flow, any
        /// sequence flow is accepted.
        /// </summary>
        internal override bool AcceptsIncomingFlow(Flow flow)
        {
            if (flow is AnnotationFlow)
                return true;

            var seqFlow = flow as SequenceFlow;
            if (seqFlow == null)
                return false;

            List<SequenceFlow> incomingFlows = GetIncomingSequenceFlows();
            if (incomingFlows.Count > 0 && incomingFlows[0] != flow)
                return false;

            if (incomingFlows.Contains(seqFlow))
            {
                if (seqFlow.Origin.Container != Container)
                    return false;
                return true;
            }
            return incomingFlows.Count == 0;
        }

        /// <summary>
        /// Annotation flows are never accepted outgoing. A flow without a destination yet is
        /// accepted; a connected one must end in the same container as the split.
        /// </summary>
        internal override bool AcceptsOutgoingFlow(Flow flow)
        {
		    if (flow is AnnotationFlow)
		        return false;
		
            if (flow.Destination == null)
                return true;

            if (flow.Destination.Container != Container)
                return false;

            return true;
        }

        public MicroFlowExpressionContext GetMicroFlowExpressionContext()
        {
            // Built from the split's scope variables, so condition expressions see the variables
            // in scope here.
            return new MicroFlowExpressionContext(this, true, ScopeVariables);
        }

        public ICopyable GetCopy()
        {
            // The copy is made against the same container.
            return Replicator.MakeCopy(this, Container, typeof(MicroFlowObjectCollection));
        }

        /// <summary>
        /// Breakpoint conditions are handled in this step.
        /// </summary>
        public void Postprocess()
        {
            Breakpoint.PostprocessCondition(this);
        }

        public override void CollectUsages(Usages usages)
        {
            SplitCondition.CollectUsages(usages);
            Breakpoint.CollectUsages(this, usages);
        }

        /// <summary>
        /// Condition and breakpoint problems are always collected. The case coverage check runs
        /// only for a known boolean or enumeration type.
        /// </summary>
        public override void Check(Problems problems)
        {
            SplitCondition.Check(problems);
            Breakpoint.Check(this, problems);

            // Inside a looped activity only Rollback is allowed.
            if (ErrorHandlingType != ErrorHandlingType.Rollback && Container.Container is LoopedActivity)
            {
                problems.AddError("Error handling type must be 'Rollback' inside a looped activity.").At(this);
            }
            
            DataType conditionType = ConditionType;
            if (conditionType.IsKnown)
            {
                if (conditionType.Kind != DataTypeKind.Boolean && conditionType.Kind != DataTypeKind.Enumeration)
                {
                    problems.AddError("Condition should be of type boolean or enumeration but is of type '{0}'.", conditionType).At(this);
                    // Stops here so a wrongly typed condition does not also raise a coverage error
                    // for each flow.
                    return;
                }
                CheckFlows(problems);
            }
        }
        
        /// <summary>
        /// Error handler flows are left out of coverage. Every value from GetCaseValues must appear
        /// on some remaining flow, so a boolean split with only a "true" flow reports "false", and
        /// an enumeration split must also cover "(empty)". Flow values outside the set and
        /// duplicate values are not reported here.
        /// </summary>
        private void CheckFlows(Problems problems)
        {
            IEnumerable<SequenceFlow> sequenceFlows = from seqFlow in GetOutgoingSequenceFlows() where !seqFlow.IsErrorHandler() select seqFlow;

            HashSet<CaseValue> usedCaseValues = sequenceFlows.Select((SequenceFlow f) => f.CaseValue).ToSet();
            HashSet<CaseValue> colCaseValues = GetCaseValues();

            List<CaseValue> compareTo = colCaseValues.Where((CaseValue v) => !usedCaseValues.Contains(v)).ToList();
            if (compareTo.Any())
            {
                foreach (CaseValue caseValue in compareTo)
                {
                    problems.AddError("Value '{0}' is not handled by any outgoing sequence flow.", caseValue).At(this);
                }
            }


            // Both custom error handling modes need at least one outgoing flow marked as error
            // handler.
            if (ThrowsCustomError)
            {
                bool isErrorFlowPresent = GetOutgoingSequenceFlows().Any((seqFlow) => seqFlow.IsErrorHandler());

                if (!isErrorFlowPresent)
                {
                    problems.AddError("If custom error handling is enabled there must be an outgoing sequence flow set as error handler.").At(this);
                }
            }
        }

        public IEnumerable<Pointer<string>> Variables
        {
            // Combines variables read by the condition with those read by the breakpoint.
            get { return SplitCondition.Variables.Concat(Breakpoint.GetVariables(this)); }
        }


        #region ICanThrowError Members

        public bool ThrowsError
        {
            // Always true, so error handling can be configured on every split.
            get { return true; }
        }

        public bool ThrowsCustomError
        {
            // True for Custom and CustomWithoutRollBack; Rollback is the only non-custom mode.
            get { return ErrorHandlingType == ErrorHandlingType.Custom || ErrorHandlingType == ErrorHandlingType.CustomWithoutRollBack; }
        }

        [ModelProperty("ErrorHandlingType", RetentionType.Required)]
        public ErrorHandlingType ErrorHandlingType
        {
            get
            {
                return _errorHandlingType.Value;
            }
            set
            {
                UndoManager.PropDo(this, "error handling type", () =>
                {
                    _errorHandlingType.Value = value;
                });
            }

        }

        public List<ErrorHandlingType> GetAllowedErrorHandlingTypes()
        {
            // A new list on each call, holding the three modes.
            List<ErrorHandlingType> errorHandlingTypes = new List<ErrorHandlingType>
                                                             {
                                                                 ErrorHandlingType.Rollback,
                                                                 ErrorHandlingType.Custom,
                                                                 ErrorHandlingType.CustomWithoutRollBack
                                                             };
            return errorHandlingTypes;
        }

        #endregion

        #region Drawing
        [System.ComponentModel.Browsable(false)]
        internal override bool IsResizable
        {
            get { return true; }
        }

        [System.ComponentModel.Browsable(false)]
		public override Pen DefaultBorderPen
		{
			// A new 1-pixel black pen is created on each access.
			get {
                return StaticDefaultBorderPen; }

		}

        internal override bool Contains(System.Drawing.Point point)
        {
            // Hit testing uses the diamond, so points in the rectangle's corners outside the
            // diamond miss.
            return GetPath(GetRectangle()).IsVisible(point);
        }

        internal override GraphicsPath GetPath(Rectangle rect)
        {
            return StaticGetPath(rect);
        }

	    public static Pen StaticDefaultBorderPen
	    {
            get { return new System.Drawing.Pen(System.Drawing.Brushes.Black, 1); }
	    }

        /// <summary>
        /// Joins the midpoints of the four edges. For rectangle (0,0,60,40) the centre is (30,20),
        /// and the path runs (30,0), (60,20), (30,40), (0,20), then back to the top. Integer
        /// division truncates for odd sizes.
        /// </summary>
        public static GraphicsPath StaticGetPath(Rectangle rect)
        {
            GraphicsPath path = new GraphicsPath();
            System.Drawing.Point center = new System.Drawing.Point(rect.X + (rect.Width / 2), rect.Y + (rect.Height / 2));
            path.AddLine(center.X, rect.Top, rect.Right, center.Y);
            path.AddLine(rect.Right, center.Y, center.X, rect.Bottom);
            path.AddLine(center.X, rect.Bottom, rect.X, center.Y);
            path.AddLine(rect.X, center.Y, center.X, rect.Y);
            return path;
        }

        internal override Size DefaultSize
        {
            get { return ExclusiveSplit.DEFAULT_SIZE; }
        }

        /// <summary>
        /// Fills with a vertical gradient from white at the top to the given colour at the bottom,
        /// draws the outline, and centres the caption in the padded box only when the caption is
        /// non-empty.
        /// </summary>
        internal static void StaticDragDraw(Graphics g, Rectangle rect, Pen pen, string caption, Color color)
        {
            using (GraphicsPath path = StaticGetPath(rect))
            {
                Brush brush = new LinearGradientBrush(rect, Color.White, color, LinearGradientMode.Vertical);
                g.FillPath(brush, path);
                g.DrawPath(pen, path);
                if (caption != "")
                {
                    StringFormat format = new StringFormat();
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;
                    Rectangle rectCaption = new Rectangle(rect.X + PADDING, rect.Y + PADDING, rect.Width - PADDING * 2, rect.Height - PADDING * 2);
                    g.DrawString(caption, captionFont, captionBrush,rectCaption, format);
                }
            }
        }

        internal override void DragDraw(Graphics g, Size offset, Pen pen)
        {
            Rectangle rect = GetRectangle(offset);
            // Splits are filled orange through the shared static routine.
            StaticDragDraw(g, rect, pen, Caption, Color.FromArgb(255, 152, 46));
            // The breakpoint image sits in the upper right: for rectangle (0,0,60,40), x = 60 - 15
            // - 8 = 37 and y = 0 + 10 - 8 = 2.
            Breakpoint.DrawBreakpointImage(this, g, rect.Right - rect.Width / 4 - 8, rect.Top + rect.Height / 4 - 8);
        }
        #endregion

        #region ICustomPropertiesProvider Members

        public System.ComponentModel.ICustomTypeDescriptor GetCustomProperties()
        {
            // The property grid descriptor is derived from the same form EditProperties shows.
            var form = new ExclusiveSplitForm(this, ScopeVariables);
            var ctd = PropertiesControl.GetCustomTypeDescriptor(form, this);
            return ctd;
        }

        #endregion

    }
}
