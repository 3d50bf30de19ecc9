/*
 * Models a microflow split node that branches on which entity type an object variable holds at run
 * time. The split variable is named by SplitVariableName and looked up among the scope variables;
 * its entity drives the offered case values, the validation of each outgoing flow's case, and the
 * coverage check that reports unhandled specializations. Property setters go through UndoManager
 * so edits can be undone. Flow acceptance allows one incoming sequence flow and any number of
 * outgoing flows in the same container. Shape and drawing reuse ExclusiveSplit's diamond, in a
 * different colour.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows.Flows.Splits;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.MicroFlows
{
    [ModelClass("Microflows", "InheritanceSplit")]
    public class InheritanceSplit : MicroFlowObject, IUseVariables, ISplit, ICustomPropertiesProvider, ICopyable, IDeletable, Projects.IPostprocess
    {
        private const int DEFAULT_WIDTH = 60;
        private const int DEFAULT_HEIGHT = 40;

        private static readonly Size DEFAULT_SIZE = new Size(DEFAULT_WIDTH, DEFAULT_HEIGHT);

        /// <summary>
        /// Each backing value is wrapped in UndoAware and written only inside UndoManager.PropDo,
        /// so every change is recorded for undo.
        /// </summary>
        private readonly UndoAware<string> _documentation;
        private readonly UndoAware<string> _splitVariableName;
        private readonly UndoAware<string> _caption;

        public InheritanceSplit(MicroFlowObjectCollection container, Point middlePoint)
            : base(container, middlePoint, DEFAULT_SIZE)
        {
            _splitVariableName = new UndoAware<String>(this, "");
            _documentation = new UndoAware<String>(this, "");
            _caption = new UndoAware<String>(this, "");
        }

        public InheritanceSplit(MicroFlowObjectCollection process)
            : this(process, new Point(0, 0))
        {
            // nothing
        }

        public DataType ConditionType
        {
            get
            {
                // The split variable is matched by name on every call, so renaming or removing the
                // variable changes the result right away; no match yields DataType.Unknown.
                Variable variable = ScopeVariables.Find(v => v.Name == SplitVariableName);
                return variable == null ? DataType.Unknown : variable.DataType;
            }
        }

        public ICustomTypeDescriptor GetCustomProperties()
        {
            return
                PropertiesControl.GetCustomTypeDescriptor(
                    new InheritanceSplitForm(this), this);
        }

        [UINameProperty]
        [ModelProperty("Caption", RetentionType.Required)]
        public string Caption
        {
            get { return _caption.Value; }
            set { UndoManager.PropDo(this, "caption", () => _caption.Value = value); }
        }

        public string Documentation
        {
            get { return _documentation.Value; }
            set { UndoManager.PropDo(this, "documentation", () => _documentation.Value = value); }
        }

        [ModelProperty("SplitVariableName", RetentionType.Required)]
        public string SplitVariableName
        {
            get { return _splitVariableName.Value; }
            set { UndoManager.PropDo(this, "split variable", () => _splitVariableName.Value = value); }
        }

        /// <summary>
        /// Offers one InheritanceCase for the entity and for each of its specializations, plus a
        /// null case that stands for the empty value. Non-object or entity-less variables give an
        /// empty set.
        /// </summary>
        public HashSet<CaseValue> GetCaseValues()
        {
            HashSet<CaseValue> values = new HashSet<CaseValue>();
            if (ConditionType.IsObject)
            {
                var entity = ConditionType.Entity;
                if (entity != null)
                {
                    foreach (var spec in entity.SortedSpecializationsIncludingSelf())
                    {
                        values.Add(new InheritanceCase(spec.Identifier));
                    }

                    // The null identifier is the "(empty)" case, which Check requires some
                    // outgoing flow to handle.
                    values.Add(new InheritanceCase((EntityIdentifier)null));
                }
            }
            return values;
        }

        internal override void EditProperties()
        {
            FormSpecUtil.ShowDialogInTransaction(new InheritanceSplitForm(this), this, "change properties");
        }

        public override List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location)
        {
            List<ToolStripItem> items = new List<ToolStripItem>();

            Breakpoint.AddContextMenuItems(this, items);

            items.Add(new ToolStripSeparator());

            ToolStripMenuItem insertInFlow = new ToolStripMenuItem("Insert in flow");
            // The flow under the split's rectangle is found once, when the menu is built, and the
            // Click handler reuses that captured flow.
            SequenceFlow foundFlow = GetMicroflow().FindFlowAt(GetRectangle()) as SequenceFlow;
            // Inserting is offered only when a sequence flow lies under the split and is not
            // already one of its own incoming or outgoing flows.
            insertInFlow.Enabled = foundFlow != null 
                && !GetOutgoingFlows().Contains(foundFlow)
                && !GetIncomingFlows().Contains(foundFlow);
            insertInFlow.Click += delegate {
                                      UndoManager.Do(Container, "insert split in flow",
                                          () =>
                                              {
                                                  if (foundFlow != null)
                                                  {
                                                      foundFlow.InsertFlowObject(GetMiddlePoint(), this);
                                                  }
                                              });
                                  };
            items.Add(insertInFlow);

            var detach = new ToolStripMenuItem("Detach from flow", null, (s, e) => DetachFromFlow());
            detach.Enabled = CanDetachFromFlow();
            items.Add(detach);

            return items;
        }

        /// <summary>
        /// Annotation flows are always accepted. Sequence flows are limited to one: an
        /// already-connected flow is accepted again only if its origin is in this split's
        /// container, and a new one only when no incoming sequence flow exists yet.
        /// </summary>
        internal override bool AcceptsIncomingFlow(Flow flow)
        {
            if (flow is AnnotationFlow)
                return true;
            var sequenceFlow = flow as SequenceFlow;
            List<SequenceFlow> incomingFlows = GetIncomingSequenceFlows();
            if (sequenceFlow == null)
                return false;
            if (incomingFlows.Contains(sequenceFlow))
            {
                //  already connected
                if (sequenceFlow.Origin.Container != Container)
                {
                    return false;
                }
                return true;
            }
            return incomingFlows.Count == 0;
        }

        internal override bool AcceptsOutgoingFlow(Flow flow)
        {
            if (flow is AnnotationFlow)
                return false;
            // A null destination means the flow is still being drawn, so it is accepted until a
            // target is chosen.
            if (flow.Destination == null)
                return true;
            if (flow.Destination.Container != Container)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Validates a case value for one outgoing flow. Non-object variables and unresolved
        /// entities always pass; otherwise the value must be an InheritanceCase, must not be used
        /// by more than one outgoing flow, and must name the entity itself or one of its
        /// specializations.
        /// </summary>
        public Result IsValidCaseValue(CaseValue caseValue)
        {
            DataType type = ConditionType;
            if (!type.IsObject)
            {
                return Result.Success();
            }
            InheritanceCase value = caseValue as InheritanceCase;
            if (value == null)
                return Result.Failure("Selected value is not valid.");
            var specType = ConditionType;
            var entity = specType.Entity;
            if (entity == null)
                return Result.Success();
            //  check other flows don't match condition...
            List<SequenceFlow> outgoingFlows = GetOutgoingSequenceFlows();
            // Despite its name, this flag counts any flow carrying this case value. The first
            // match is tolerated, since it may be the flow being edited; a second match is a
            // duplicate.
            bool foundNull = false;
            foreach (var outgoingFlow in outgoingFlows)
            {
                if (outgoingFlow.CaseValue == caseValue)
                {
                    if (foundNull)
                    {
                        return Result.Failure("Value is already handled by another sequence flow.");
                    }
                    foundNull = true;
                }
            }
            // The null (empty) case needs no entity check.
            if (value.Value == null)
            {
                return Result.Success();
            }
            IEntity valueEntity = value.Value.Resolve<IEntity>(this);
            if (!entity.SpecializationsIncludingSelf().Contains(valueEntity))
            {
                return Result.Failure("Value is not entity '{0}' or a specialization.", ConditionType.EntityId.ToString());
            }
            return Result.Success();
        }

        public IEnumerable<Pointer<string>> Variables
        {
            // Exposes the split variable name as a readable and writable pointer, followed by the
            // breakpoint's variables, so variable renames can update this split.
            get { return PointerUtil.New<string>(() => SplitVariableName, (v) => { SplitVariableName = v; }).Singleton().Concat(Breakpoint.GetVariables(this)); }
        }

        public ICopyable GetCopy()
        {	
	        return Replicator.MakeCopy<InheritanceSplit>(this, Container, typeof(MicroFlowObjectCollection));
        }

        public void Postprocess()
        {
            Breakpoint.PostprocessCondition(this);
        }

        public override void CollectUsages(Common.Usages usages)
        {
            Breakpoint.CollectUsages(this, usages);
        }

        /// <summary>
        /// Reports a missing or non-object split variable and returns at once, so breakpoint checks
        /// run only when the variable is valid or has no entity. For an object variable it tracks
        /// coverage: it starts from the entity and all its specializations and removes every type
        /// covered by a case.
        /// </summary>
        public override void Check(Problems problems)
        {
            if (SplitVariableName == "")
            {
                problems.AddError("An inheritance split must define a variable to split on.").At(this);
            }
            else
            {
                var variable = ScopeVariables.Find(v => v.Name == SplitVariableName);
                if (variable == null)
                {
                    problems.AddError("Selected variable '{0}' doesn't exist.", SplitVariableName).At(this);
                    return;
                }
                else if (variable.DataType.Kind != DataTypeKind.Object)
                {
                    problems.AddError("Selected variable '{0}' must be of type 'object'.", SplitVariableName).At(this);
                    return;
                }
                else
                {
                    var entity = variable.DataType.Entity;
                    // Without a resolved entity no coverage check is possible, so the method stops
                    // here.
                    if (entity == null)
                        return;

                    var outFlows = GetOutgoingSequenceFlows();
                    var specializations = entity.SpecializationsIncludingSelf();
                    bool hasEmpty = false;
                    foreach (InheritanceCase entityCase in outFlows.Select(f => f.CaseValue).OfType<InheritanceCase>())
                    {
                        var entityValue = entityCase.Value;
                        if (entityValue == null)
                        {
                            hasEmpty = true;
                        }
                        else
                        {
                            var parseEntity = entityValue.Resolve<IEntity>(this);
                            if (parseEntity != null)
                            {
                                // A case for an entity covers that entity and all its
                                // specializations. Example: variable of type Animal with
                                // specializations Dog and Cat; flows for Dog and (empty) remove
                                // only Dog, so errors follow for Animal and Cat.
                                foreach (var spec in parseEntity.SpecializationsIncludingSelf())
                                {
                                    specializations.Remove(spec);
                                }
                            }
                        }
                    }
                    // Some outgoing flow must handle the null value, or an "(empty)" error is
                    // added.
                    if (!hasEmpty)
                    {
                        problems.AddError("{0} value is not handled by any outgoing sequence flow.", "(empty)").At(this);
                    }
                    foreach (var spec in specializations)
                    {
                        problems.AddError("Specialization '{0}' is not covered by any outgoing sequence flow.", spec.Identifier.ToString()).At(this);
                    }
                }

            }
            Breakpoint.Check(this, problems);
        }

        public override string GetHelpPageName()
        {
            return "Inheritance+Split";
        }

        [Browsable(false)]
        internal override bool IsResizable
        {
            get { return true; }
        }

        [Browsable(false)]
        public override Pen DefaultBorderPen
        {
            get { return StaticDefaultBorderPen; }
        }

        private static Pen StaticDefaultBorderPen
        {
            // A new Pen is built on each access rather than shared.
            get { return new Pen(Brushes.Black, (float)1.0); }
        }

        internal override bool Contains(Point point)
        {
            // Hit testing uses the diamond path, not the bounding rectangle, so clicks in the
            // rectangle's corners miss the split.
            return GetPath(GetRectangle()).IsVisible(point);
        }

        internal override GraphicsPath GetPath(Rectangle rect)
        {
            return ExclusiveSplit.StaticGetPath(rect);
        }

        internal override Size DefaultSize
        {
            get { return DEFAULT_SIZE; }
        }

        internal override void DragDraw(Graphics g, Size offset, Pen pen)
        {
            Rectangle rect = GetRectangle(offset);
            ExclusiveSplit.StaticDragDraw(g, rect, pen, Caption, Color.FromArgb(130, 160, 30));
            // The breakpoint icon is placed from the rectangle's size. Example: a 60x40 rect at
            // (0,0) draws it at x = 60 - 15 - 8 = 37, y = 0 + 10 - 8 = 2.
            Breakpoint.DrawBreakpointImage(this, g, rect.Right - rect.Width / 4 - 8, rect.Top + rect.Height / 4 - 8);
        }

    }
}
