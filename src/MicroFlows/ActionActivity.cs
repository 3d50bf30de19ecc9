/*
 * A diagram node in the microflow editor that holds at most one microflow action and hands most of
 * its behaviour to it: editing, validation, error handling, drag-and-drop, usages and security
 * checks. Every stored value sits in an UndoAware field, and every public setter goes through
 * UndoManager.PropDo, so each change can be undone under its own label. Flow rules limit the node
 * to one incoming sequence flow, and to one outgoing flow, or two when the action throws a custom
 * error. The action type is picked from a tree built from the plugin registries. The node is drawn
 * as a rounded rectangle with a gradient, an icon and a caption.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Trees;
using Zenranix.Modeler.Utility.UIFramework.Forms;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.MicroFlows.Actions;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.MicroFlows
{
	/// <summary>
	/// Wherever Action is null the members fall back to defaults: caption "Activity", Rollback
	/// error handling, no connector nodes and no allowed error handling types.
	/// </summary>
	[DebuggerDisplay("Action activity {Caption}")]
	[ModelClass("Microflows", "ActionActivity")]
    [DefaultProperty("Caption")]
	public sealed class ActionActivity : Activity, IConnectorTarget, IDragDropTarget, ICopyable, IDeletable, ICanThrowError, IUseVariables, IMaybeVariableSource, ICustomPropertiesProvider, IPostprocess
	{
        /// <summary>
        /// Used as the width and height of each corner arc's bounding box in GetPath, so the
        /// visible corner radius is 10.
        /// </summary>
        private const int ROUNDING_RADIUS = 20;
	    /// <summary>
	    /// All mutable state lives in UndoAware wrappers; the public setters wrap each write in
	    /// UndoManager.PropDo.
	    /// </summary>
	    private readonly UndoAware<MicroflowAction> _action;
		private readonly UndoAware<string> _documentation;
        private readonly UndoAware<string> _caption;
	    private readonly UndoAware<bool> _autoGenerateCaption;
	    private readonly UndoAware<ActionActivityColor> _backgroundColor;
        
        private static readonly Image imgError = Properties.Resources.error;
        private static readonly Pen borderPen = new Pen(Brushes.Black);
        private static readonly Pen subProcessCrossPen = new Pen(Brushes.Black);

	    private const int DEFAULT_WIDTH = 120;
	    private const int DEFAULT_HEIGHT = 60;

	    private static readonly Size DEFAULT_SIZE = new Size(DEFAULT_WIDTH, DEFAULT_HEIGHT);

	    /// <summary>
	    /// End colours of the vertical gradient in DragDraw, looked up by BackgroundColor; a value
	    /// not listed here would throw on lookup while drawing.
	    /// </summary>
	    private static readonly Dictionary<ActionActivityColor, Color> BACKGROUND_COLORS = new Dictionary<ActionActivityColor, Color>
	                                                                                       {
	                                                                                           {ActionActivityColor.Default, Color.FromArgb(130, 175, 210)},
	                                                                                           {ActionActivityColor.Red, Color.FromArgb(255, 128, 128)},
	                                                                                           {ActionActivityColor.Orange, Color.FromArgb(255, 192, 128)},
	                                                                                           {ActionActivityColor.Yellow, Color.FromArgb(255, 255, 128)},
	                                                                                           {ActionActivityColor.Green, Color.FromArgb(128, 255, 128)},
	                                                                                           {ActionActivityColor.Blue, Color.FromArgb(128, 128, 255)},
	                                                                                           {ActionActivityColor.Purple, Color.FromArgb(255, 128, 255)},
	                                                                                           {ActionActivityColor.Gray, Color.FromArgb(192, 192, 192)}
	                                                                                       };


	    /// <summary>
	    /// Defaults: no action, empty documentation, automatic caption and the Default colour. The
	    /// given caption is stored in DbCaption, but Caption ignores it while AutoGenerateCaption
	    /// is true.
	    /// </summary>
	    private ActionActivity(MicroFlowObjectCollection container, Point middlePoint, Size size, string caption) : base(container, middlePoint, size)
		{
		    _action = new UndoAware<MicroflowAction>(this, null);
			_documentation = new UndoAware<string>(this, "");
			_caption = new UndoAware<string>(this, caption);
			_autoGenerateCaption = new UndoAware<bool>(this, true);
			_backgroundColor = new UndoAware<ActionActivityColor>(this, ActionActivityColor.Default);
        }

		public ActionActivity(MicroFlowObjectCollection container, Point middlePoint, string caption) : this(container, middlePoint, DEFAULT_SIZE, caption)
		{
		}

		/// <summary>
		/// Used by CreateActivity: places the activity at the origin with the default size.
		/// </summary>
		public ActionActivity(MicroFlowObjectCollection container) : this(container, new Point(0, 0), DEFAULT_SIZE, "Activity")
		{
		}

		/// <summary>
		/// Builds the property-grid descriptor from an ActionActivityForm wrapping this activity.
		/// </summary>
		public ICustomTypeDescriptor GetCustomProperties()
		{
			return PropertiesControl.GetCustomTypeDescriptor(new ActionActivityForm(this), this);
		}

        [UINameProperty]
        [ModelProperty("Caption",RetentionType.Default)]
		public string Caption
		{
			// With AutoGenerateCaption on, the caption comes from the action, or "Activity" when
			// there is none. Otherwise the stored DbCaption is shown.
			get
			{
				if (AutoGenerateCaption)
					return Action != null ? Action.GetCaption() : "Activity";
				return DbCaption;
			}
			set
			{
			    // Turning automatic captions off and storing the text happen in one PropDo, so one
			    // undo restores both.
			    UndoManager.PropDo(this, "caption", () =>
                                                    {
                                                        AutoGenerateCaption = false;
                                                        DbCaption = value;
                                                    });
			}
		}

		/// <summary>
		/// The stored caption under the same model name as Caption; it writes the field without a
		/// PropDo label of its own.
		/// </summary>
		[ModelProperty("Caption", RetentionType.OnlyRead)]
		internal string DbCaption
		{
			get { return _caption.Value; }
			set { _caption.Value = value; }
		}

		[ModelProperty("AutoGenerateCaption",RetentionType.OnlyRead)]
		public bool AutoGenerateCaption
		{
			get { return _autoGenerateCaption.Value; }
			set
			{
                UndoManager.PropDo(this, "auto-generate caption",
                                   () => _autoGenerateCaption.Value = value);
			}
		}

		public string Documentation
		{
			get { return _documentation.Value; }
			set { UndoManager.PropDo(this, "documentation", () => _documentation.Value = value); }
		}

		[ModelProperty("Action", RetentionType.Required)]
		public MicroflowAction Action
		{
			get { return _action.Value; }

			// The action's Container is set to this activity before it is stored, so the action
			// knows its owner; null clears the action.
			set
            {
                UndoManager.PropDo(this, "action",
                   () =>
                   {
                       if (value != null) { value.Container = this; }
                       _action.Value = value;
                   });
            }
		}

		[ModelProperty("BackgroundColor", RetentionType.OnlyRead)]
		public ActionActivityColor BackgroundColor
		{
			get { return _backgroundColor.Value; }
			set { UndoManager.PropDo(this, "background color", () => _backgroundColor.Value = value); }
		}

		/// <summary>
		/// Derived from the action on every read; DragDraw uses it to draw the variable marker.
		/// </summary>
		public VariableDefinition Variable
		{
			get
			{
				return VariableSourceUtil.GetVariableDefinition(Action);
			}
		}

		/// <summary>
		/// With no action, the user first picks a type. Cancelling does nothing. Choosing "none"
		/// leaves Action null and opens no editor. Otherwise the new action opens for editing at
		/// once.
		/// </summary>
		internal override void OnDoubleClick()
		{
			if (Action == null)
			{
				MicroflowAction a;
				if (!SelectMicroflowAction(out a))
					return;
				Action = a;
				if (Action != null)
					Action.Edit();
			}
			else
				base.OnDoubleClick();
		}

        internal override void EditProperties()
        {
            if (Action != null)
                Action.Edit();
        }

		/// <summary>
		/// Flows that are not sequence flows, or have no origin yet, pass once the self-loop test
		/// is done.
		/// </summary>
		internal override bool AcceptsIncomingFlow(Flow flow)
		{
            // Incoming flow must not originate from this activity, in case of self loops
            if (flow.Origin == this)
                return false;
            
            SequenceFlow error = flow as SequenceFlow;
		    List<SequenceFlow> incoming = GetIncomingSequenceFlows();

            // A new sequence flow is rejected if any incoming flow already exists; an existing
            // flow is accepted only if it is the first one. Its origin must share this container,
            // and no other incoming flow may come from the same origin.
            if (error != null && error.Origin != null)
			{
			    if (incoming.Count>0)
			        if (incoming[0] != error)
			            return false;

			    if (error.Origin.Container != Container)
                    return false;

                foreach (SequenceFlow s in incoming)
			        if (s!=flow && s.Origin == flow.Origin)
			            return false;
            }
			return true;
		}

		/// <summary>
		/// Only sequence flows are accepted. Annotation flows and self loops are refused.
		/// </summary>
		internal override bool AcceptsOutgoingFlow(Flow flow)
		{
            if (flow is AnnotationFlow)
                return false;
            if (flow.Destination == this)
                return false;
            SequenceFlow sf = flow as SequenceFlow;
            List<SequenceFlow> outgoing = GetOutgoingSequenceFlows();
			if (sf == null)
			    return false;

		    // A second outgoing flow is allowed only when the action throws a custom error; Check
		    // requires one of the flows to be an error handler.
		    int allowedFlows = ThrowsCustomError ? 2 : 1;

            // A flow still being drawn, with no destination, is refused once the count already
            // equals the allowance.
            if (sf.Destination == null)
            {
                if (outgoing.Count == allowedFlows)
                    return false;
		    }
		    else
            {
                if (sf.Destination.Container != Container)
                    return false;

                // Example with a custom error and 2 outgoing flows: a new flow is refused (2 >=
                // 2), but one of the existing two is still accepted (2 > 2 is false).
                if (!outgoing.Contains(sf))
                {
                    if (outgoing.Count >= allowedFlows)
                        return false;
                }
                else if (outgoing.Count > allowedFlows)
                    return false;
            }
            return true;
		}

	    /// <summary>
	    /// Builds a two-level tree: categories, with " activities" removed from their captions, and
	    /// below them tools tagged with their factory delegates. There are three results: cancel
	    /// gives an empty Option, "none" gives an Option holding null, and a tool gives a copy of
	    /// its action owned by this activity.
	    /// </summary>
	    public Option<MicroflowAction> SelectMicroflowAction()
	    {
			List<Node> nodes = new List<Node>();
	        List<ToolboxCategory> cats = ActionActivity.GetTools(GetMicroflow()).ToList();
			foreach (ToolboxCategory c in cats)
			{
				Node category = new Node(c, c.Caption.Replace(" activities", ""), c.Image, false, true, null);
				foreach (ToolboxTool t in c.Tools)
					category.Add(new Node(t.CreateObject, t.Caption, t.Image, false, false, null));
				nodes.Add(category);
			}
			Result<Func<object>> result = GeneralSelector.OldSelect<Func<object>>("Select Type of Action", nodes, appendNoneOption: true);
            if (!result.Successful)
                return new Option<MicroflowAction>();
		    if (result.Value == null)
                return new Option<MicroflowAction>(null);
            // The factory builds a throwaway ActionActivity, as CreateActivity does; only its
            // action is copied, and the throwaway node is not kept.
            ActionActivity activity = (ActionActivity)result.Value();
            return new Option<MicroflowAction>(Replicator.MakeCopy(activity.Action, this));
	    }

	    /// <summary>
	    /// Returns false only on cancel; "none" returns true with a null action.
	    /// </summary>
	    public bool SelectMicroflowAction(out MicroflowAction action)
		{
		    Option<MicroflowAction> result = SelectMicroflowAction();
		    action = result.HasValue ? result.Value : null;
		    return result.HasValue;
		}

        /// <summary>
		/// Returns the list of toolstrip items that should be added to the context menu for a selection containing this activity.
		/// </summary>
		public override List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location)
		{
			List<ToolStripItem> result = new List<ToolStripItem>();

            if (Action != null)
            {
                List<ToolStripItem> actionItems = ContextMenuGenerator.Generate(Action, editor, location);
                // Keeps all but the last six items generated for the action, in their original
                // order; with 10 items, the first 4 are kept.
                result.AddRange(actionItems.AsEnumerable().Reverse().Skip(6).Reverse());
            }

			ToolStripMenuItem setType = new ToolStripMenuItem("Set type of action...", null,
			 (s, e) => SetActionType());
			result.Add(setType);

			ToolStripMenuItem setErrorHandling = new ToolStripMenuItem("Set error handling...", imgError,
			 (s, e) => SetErrorHandling());
			result.Add(setErrorHandling);
			result.Add(new ToolStripSeparator());

			// Breakpoint items come after this activity's own items, and the base items go last
			// after a separator.
			Breakpoint.AddContextMenuItems(this, result);
			result.Add(new ToolStripSeparator());

			result.AddRange(base.GetExtraContextMenuItems(editor, location));
			return result;
		}

		private void SetErrorHandling()
		{
			using (SetErrorHandlingForm form = new SetErrorHandlingForm(this))
				form.ShowDialog();
		}

		/// <summary>
		/// Cancel does nothing and "none" clears the action. A picked action replaces the current
		/// one only if there is none, the type differs, or both have RefeshAlways set. Otherwise
		/// the configured action is kept and the new copy is dropped.
		/// </summary>
		private void SetActionType()
		{
            MicroflowAction action;
            if (!SelectMicroflowAction(out action))
                return;
			if (action == null)
			{
				Action = null;
				return;
			}
			if (Action == null || action.GetType() != Action.GetType() || (Action.RefeshAlways && action.RefeshAlways))
			{
                Action = action;
				Action.Edit();
			}
		}

		/// <summary>
		/// Delegates to Breakpoint, which handles the condition of this activity's breakpoint.
		/// </summary>
		public void Postprocess()
		{
			Breakpoint.PostprocessCondition(this);
		}

		public override void CollectUsages(Usages usages)
		{
            if (Action != null)
			    Action.CollectUsages(usages);
			Breakpoint.CollectUsages(this, usages);
		}

		/// <summary>
		/// Breakpoint checks run whether or not an action is set.
		/// </summary>
		public override void Check(Problems problems)
		{
			if (Action == null)
				problems.AddError("No action defined.").At(this);
			else
			{
			    // Container.Container is the owner of this activity's object collection; inside a
			    // looped activity, only Rollback is valid.
			    if (ErrorHandlingType != ErrorHandlingType.Rollback && Container.Container is LoopedActivity)
			        problems.AddError("Error handling type must be 'Rollback' inside a looped activity.").At(this);
                Action.Check(problems);
                // A custom error needs at least one outgoing flow marked as error handler; more
                // than one is not reported here.
                if (Action.ThrowsCustomError)
                {
                    bool found = false;
                    foreach (SequenceFlow item in GetOutgoingSequenceFlows())
                    {
                        if (item.IsErrorHandler())
                        {
                            found = true;
                        }
                    }
                    if (!found)
                    {
                        problems.AddError("If custom error handling is enabled there must be an outgoing sequence flow set as error handler.").At(this);
                    }
                }
			}
			Breakpoint.Check(this, problems);
		}

		/// <summary>
		/// Categories are ordered by Weight and the action types inside each by Name. Types not
		/// allowed in rules are left out when the microflow is a Rule, and categories that end up
		/// with no tools are dropped.
		/// </summary>
		public static IEnumerable<ToolboxCategory> GetTools(MicroflowBase microflow)
		{
			List<ToolboxCategory> cats = new List<ToolboxCategory>();
			foreach (IMicroflowActionCategory category in PluginBase<MicroflowActionTypeRegistry>.Instance.MicroflowActionCategories.OrderBy(c => c.Weight))
			{
                IMicroflowActionCategory category1 = category;
			    ToolboxCategory gtbCategory = new ToolboxCategory(category1.Name, category1.Icon);

			    var actionTypes = PluginBase<MicroflowActionTypeRegistry>.Instance.MicroflowActionTypes.Where(at => at.Category == category1.Name).OrderBy(at => at.Name);
				foreach (IMicroflowActionType actionType in actionTypes)
				{
                    // Copied per iteration so each tool's factory lambda captures its own action
                    // type.
                    IMicroflowActionType actionType1 = actionType;
                    if (microflow is Rule && !actionType.AllowedInRules)
                        continue;
                    ToolboxTool tbTool = new ToolboxTool(actionType.Name, actionType.Icon, () => CreateActivity(microflow, actionType1));
					gtbCategory.Tools.Add(tbTool);
				}
				if (gtbCategory.Tools.Any())
					cats.Add(gtbCategory);
			}
			return cats;
		}

        /// <summary>
        /// The activity is created in the microflow's object collection. The action is created with
        /// the activity as its owner and assigned through UndoManager.JustDo on the microflow.
        /// </summary>
        private static ActionActivity CreateActivity(MicroflowBase microflow, IMicroflowActionType actionType)
        {
            var activity = new ActionActivity(microflow.ObjectCollection);
            UndoManager.JustDo(microflow, () => activity.Action = actionType.Create(activity));
            return activity;
        }

		/// <summary>
		/// Returns null without an action; disableReason is left unchanged.
		/// </summary>
		public List<Node> GetConnectorNodes(ref string disableReason)
		{
			return Action == null ? null : Action.GetConnectorNodes();
		}

		public bool ThrowsError
		{
			get { return Action != null && Action.ThrowsError; }
		}

		public bool ThrowsCustomError
		{
			get { return Action != null && Action.ThrowsCustomError; }
		}

		/// <summary>
		/// With no action, reads give Rollback and writes are ignored.
		/// </summary>
		public ErrorHandlingType ErrorHandlingType
		{
			get
			{
				return Action != null ? Action.ErrorHandlingType : ErrorHandlingType.Rollback;
			}
			set
			{
				if (Action != null)
					Action.ErrorHandlingType = value;
			}
		}

		public List<ErrorHandlingType> GetAllowedErrorHandlingTypes()
		{
			if (Action == null)
				return new List<ErrorHandlingType>();
			return Action.GetAllowedErrorHandlingTypes();
		}

		/// <summary>
		/// Joins the variables of an action that implements IUseVariableBase, if there is one, with
		/// the variables used by the breakpoint.
		/// </summary>
		public IEnumerable<Pointer<string>> Variables
		{
			get
			{
                return
                    EnumerableUtil
                    .MaybeEnumerable(Action as IUseVariableBase, UseVariablesUtil.GetVariables)
                    .Concat(Breakpoint.GetVariables(this));
			}
		}

		/// <summary>
		/// The copy is made into the same object collection as this activity.
		/// </summary>
		public ICopyable GetCopy()
	    {
	        return Replicator.MakeCopy(this, Container, typeof (MicroFlowObjectCollection));
	    }

	    public override string GetHelpPageName()
	    {
			return Action != null ? Action.GetHelpPageName() : "Activities";
	    }

		/// <summary>
		/// Without an action, an object is accepted if the creator registry can build an action
		/// from it, and Drop then builds that action. With an action, both calls go to the action.
		/// </summary>
		public Result Accepts(object obj)
		{
            if (Action == null)
                return Result.Conditional(PluginBase<ActionCreatorRegistry>.Instance.CanCreateAction(obj), "cannot create action for " + obj);
			return Action.Accepts(obj);
		}

		public void Drop(object obj, Point location)
		{
            if (Action == null)
                Action = PluginBase<ActionCreatorRegistry>.Instance.CreateAction(obj);
			else
                Action.Drop(obj, location);
		}

	    internal override void CheckSecurity(ISecurityCheckInfo info)
	    {
	        base.CheckSecurity(info);
	        if (Action != null)
	            Action.CheckSecurity(info);
	    }

	    public override Pen DefaultBorderPen
		{
			get { return borderPen; }
		}

        /// <summary>
        /// This activity's action comes first, then whatever the base traversal yields.
        /// </summary>
        protected override IEnumerable<MicroflowAction> GetActionsDepthFirstInner(HashSet<MicroFlowObject> visitedObjects)
        {
            return Action.Singleton().Concat(base.GetActionsDepthFirstInner(visitedObjects));
        }

        [Browsable(false)]
		internal override bool IsResizable
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Sets up the shared static drawing objects: centred vertical caption alignment and a
		/// 2-pixel cross pen.
		/// </summary>
		static ActionActivity()
		{
		    captionFormat.LineAlignment = StringAlignment.Center;
			subProcessCrossPen.Width = 2;
		}

		/// <summary>
		/// Hit-testing uses the rounded path, so points in the cut-off corners miss the node.
		/// </summary>
		internal override bool Contains(Point point)
		{
			return GetPath(GetRectangle()).IsVisible(point);
		}

        /// <summary>
        /// Four quarter arcs, clockwise from the top left; GraphicsPath joins consecutive arcs with
        /// straight edges. The final line runs up the left side toward rect.Y + 10, where the
        /// top-left arc begins. For a 120x60 rectangle at the origin, each arc fits a 20x20 box in
        /// its corner.
        /// </summary>
        internal override GraphicsPath GetPath(Rectangle rect)
        {
            var result = new GraphicsPath();
            result.AddArc(rect.X, rect.Y, ROUNDING_RADIUS, ROUNDING_RADIUS, 180, 90); // Top left corner
            result.AddArc(rect.Right - ROUNDING_RADIUS, rect.Y, ROUNDING_RADIUS, ROUNDING_RADIUS, 270, 90); // Top right corner
            result.AddArc(rect.Right - ROUNDING_RADIUS, rect.Bottom - ROUNDING_RADIUS, ROUNDING_RADIUS, ROUNDING_RADIUS, 0, 90); // Bottom right corner
            result.AddArc(rect.X, rect.Bottom - ROUNDING_RADIUS, ROUNDING_RADIUS, ROUNDING_RADIUS, 90, 90); // Bottom left corner
            result.AddLine(rect.X, rect.Bottom - ROUNDING_RADIUS, rect.X, rect.Y + 10);
            return result;
        }

		internal override void DragDraw(Graphics g, Size offset, Pen pen)
		{
			Rectangle rect = GetRectangle(offset);
			// A 16x16 icon, 5 pixels from the left edge and centred vertically; for height 60 its
			// top is at rect.Y + 22.
			Rectangle imgRect = new Rectangle(rect.X + 5, rect.Y + (rect.Height - 16) / 2, 16, 16);
            // captionFormat is shared and is set to Near further down, so alignment is reset on
            // every draw.
            captionFormat.Alignment = StringAlignment.Center;
            captionFormat.LineAlignment = StringAlignment.Center;
			using (GraphicsPath path = GetPath(rect))
			{
				Brush brush = new LinearGradientBrush(rect, Color.White, ActionActivity.BACKGROUND_COLORS[BackgroundColor], LinearGradientMode.Vertical);
				g.FillPath(brush, path);
				g.DrawPath(pen, path);
			}
			Rectangle captionRect;
			if (Action == null)
				captionRect = new Rectangle(rect.X + 5, rect.Y + 5, rect.Width - 10, rect.Height - 10);
			else
			{
                captionFormat.Alignment = StringAlignment.Near;
				// Widths come from Size rather than rect. For the default 120 width the caption
				// area is 120 - 16 - 15 = 89 pixels.
				captionRect = new Rectangle(imgRect.Right + 5, rect.Y + 5, Size.Width - imgRect.Width - 15, Size.Height - 10);
				SizeF size = g.MeasureString(Caption, captionFont);
				// When the text is narrower than its area, the icon and caption both shift right
				// by half the slack, which centres the pair: text 49 wide in 89 gives extra = 20.
				if (size.Width < captionRect.Width)
				{
					int extra = (captionRect.Width - (int)size.Width) / 2;
					imgRect.X += extra;
					captionRect.X += extra;
				}
				g.DrawImage(Action.Image, imgRect);
	            if (Variable != null)
	                VariableSourceUtil.StaticDragDraw(g, rect, Variable);
			}
			g.DrawString(Caption, captionFont, captionBrush, captionRect, captionFormat);
			if (Action != null)
				Action.Draw(g, rect);
            // The breakpoint marker is drawn 18 pixels inside the bottom-right corner.
            Breakpoint.DrawBreakpointImage(this, g, rect.Right - 18, rect.Bottom - 18);
		}

        internal override Size DefaultSize
        {
            get { return DEFAULT_SIZE; } 
        }
	}
}
