/*
 * Models a loop block in a microflow diagram: an activity that sits in its parent collection with
 * at most one incoming and one outgoing sequence flow, and owns its own inner
 * MicroFlowObjectCollection holding the loop body. It iterates over a list variable named in scope
 * and gives each item an iterator name, whose data type is derived from the list's entity. Every
 * setter routes through UndoManager.PropDo so edits can be undone. Drag-and-drop, drawing, usage
 * collection and checking pass through to the inner collection and to the Breakpoint helpers.
 * Resizing shifts inner objects to make up for moved edges, and the minimum rectangle is the
 * bounding box of those objects.
 */
namespace Zenranix.Modeler.MicroFlows
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Linq;
	using System.Windows.Forms;
	using Zenranix.Modeler.Common;
	using Zenranix.Modeler.DockControls;
	using Zenranix.Modeler.MicroFlows.Actions;
	using Zenranix.Modeler.Projects;
	using Zenranix.Modeler.Properties;
	using Zenranix.Modeler.Storage;
	using Zenranix.Modeler.Utility;
	using Zenranix.Modeler.Utility.Forms;
	using Zenranix.Modeler.Utility.UIFramework.Forms;

	[ModelClass("Microflows", "LoopedActivity")]
	[UINameAttribute("Loop")]
	public class LoopedActivity : Activity, IVariableSource, IUseVariables, IPostprocess, IMicroflowOrLoop, IDragDropTarget, ICanThrowError, ICopyable, IDeletable, IDocumentedObject, ICustomPropertiesProvider
	{
		private static readonly Image imgError = Resources.error;
		private static readonly Image imgLoopActivity = Resources.looped_activity;
		private static readonly Image imgLoop = Resources.loop;
		private const int DEFAULT_WIDTH = 300;
		private const int DEFAULT_HEIGHT = 200;
		private static readonly Size DEFAULT_SIZE = new Size(DEFAULT_WIDTH, DEFAULT_HEIGHT);
		/// <summary>
		/// Starts as Rollback; only Rollback and Continue are offered by
		/// GetAllowedErrorHandlingTypes.
		/// </summary>
		private readonly UndoAware<ErrorHandlingType> _errorHandlingType;

		private static readonly Pen borderPen = new Pen(Brushes.Gray);
		public static readonly Image DRAG_IMAGE = Resources.dragger;
		/// <summary>
		/// Floor used by GetMinimumSize; the empty-loop case of GetMinimumRectangle defers to the
		/// base class, which may read it.
		/// </summary>
		private static readonly Size minimumSize = new Size(50, 50);

		private readonly UndoAware<string> _documentation;
		private readonly UndoAware<string> _variableName;
		private readonly UndoAware<string> _listVariable;

		[ModelProperty("ObjectCollection", RetentionType.Many)]
		[Browsable(false)]
		public MicroFlowObjectCollection ObjectCollection { get; set; }

		public LoopedActivity(MicroFlowObjectCollection container, Point middlePoint)
			: base(container, middlePoint, DEFAULT_SIZE)
		{
			// The inner collection is created with this loop as its owner, so objects dropped into
			// the loop belong to it rather than to Container.
			ObjectCollection = new MicroFlowObjectCollection(this);
			_errorHandlingType = new UndoAware<ErrorHandlingType>(this, ErrorHandlingType.Rollback);
			// Empty strings are the "not set" markers that Check tests for.
			_documentation = new UndoAware<string>(this, "");
			_listVariable = new UndoAware<string>(this, "");
			_variableName = new UndoAware<string>(this, "");
		}

		[UsedImplicitly]
		private LoopedActivity(MicroFlowObjectCollection container)
			: this(container, Point.Empty)
		{ }

		/// <summary>
		/// Storage entry point; the loop starts at Point.Empty and takes its stored values from the
		/// model properties afterwards.
		/// </summary>
		[StorageConstructor]
		public static IStorageObject Construct(IStorageObject container)
		{
			return new LoopedActivity((MicroFlowObjectCollection) container, Point.Empty);
		}

		public string Documentation
		{
			get
			{
				return _documentation.Value;

			}
			set
			{
				UndoManager.PropDo(this, "documentation", () => _documentation.Value = value);
			}
		}

		public ReadOnlyList<MicroFlowObject> Objects
		{
			get { return ObjectCollection.Objects; }
		}

		/// <summary>
		/// The name of the list variable over which we iterate.
		/// </summary>
		[ModelProperty("ListVariableName", RetentionType.Many)]
		public string ListVariableName
		{
			get
			{
				return _listVariable.Value;
			}
			set
			{
				UndoManager.PropDo(this, "list variable", () => _listVariable.Value = value);
			}
		}

		/// <summary>
		/// Name that is used for the item being iterated over.
		/// </summary>
		[ModelProperty("IteratorVariableName", RetentionType.Many)]
		public string VariableName
		{
			get
			{
				return _variableName.Value;
			}
			set
			{
				UndoManager.PropDo(this, "iterator variable name", () => _variableName.Value = value);
			}
		}

		public DataType VariableDataType
		{
			get
			{
				// Looks the list up by exact name among the variables in scope here, so renaming
				// the list variable changes this result.
				var list = ScopeVariables.Find(v => v.Name == ListVariableName);

				if (list == null || !list.DataType.IsList)
					return DataType.Unknown;

				// The iterator is an object of the list's entity; for example, a list of entity X
				// yields an Object type for X, owned by this loop.
				return DataType.Object(list.DataType.EntityId, this);
			}
		}


		public ICustomTypeDescriptor GetCustomProperties()
		{
			return PropertiesControl.GetCustomTypeDescriptor(new LoopedActivityForm(this), this);
		}

		internal override void EditProperties()
		{
			FormSpecUtil.ShowDialogInTransaction(new LoopedActivityForm(this), this, "edit loop");
		}

		/// <summary>
		/// The order of the checks matters: an existing connection is accepted first, so
		/// re-validating an already attached flow never fails on the one-flow rule below.
		/// </summary>
		internal override bool AcceptsIncomingFlow(Flow flow)
		{
			// If there's a connection to this object, it will be accepted
			if (GetIncomingFlows().Contains(flow))
				return true;

			// not accepted self loops
			if (flow.Origin == this)
				return false;

			// annotations flows may come in
			if (flow is AnnotationFlow)
			{
				return true;
			}

			// now check the sequence flows
			SequenceFlow sequenceFlow = flow as SequenceFlow;
			// If the candidate is not a SequenceFlow, sequenceFlow is null, so any existing
			// incoming sequence flow causes a rejection.
			List<SequenceFlow> sequenceFlows = GetIncomingSequenceFlows();

			// Only allow max one incoming flow
			if (sequenceFlows.Count > 0 && sequenceFlows[0] != sequenceFlow)
				return false;

			// Only allow sequence flows that come from within its own frame
			if (sequenceFlow != null && sequenceFlow.Origin != null && (Container != sequenceFlow.Origin.Container))
				return false;

			// Flows whose origin is not yet set pass here, because the frame check only runs when
			// an origin exists.
			return true;
		}

		internal override bool AcceptsOutgoingFlow(Flow flow)
		{
			// Flows from annotations are not allowed
			if (flow is AnnotationFlow)
			{
				return false;
			}

			// do not allow self loops, but this is also checked by the ObjectCollection
			if (flow.Destination == this)
				return false;

			// only sequence flows that is not destined for an object in another loop is allowed
			SequenceFlow sequenceFlow = flow as SequenceFlow;

			// A flow may leave the loop only towards an object in the same container as the loop
			// itself, not into another frame.
			if (sequenceFlow != null &&
				sequenceFlow.Destination != null &&
				Container != sequenceFlow.Destination.Container)
				return false;

			List<SequenceFlow> outgoingSequenceFlows = GetOutgoingSequenceFlows();

			// Only one outgoing flow is allowed per loop.
			return outgoingSequenceFlows.Count == 0 || (outgoingSequenceFlows.Count == 1 && outgoingSequenceFlows[0] == flow);
		}

		/// <summary>
		/// Start candidates are inner objects with no incoming sequence flow; unlike the filter in
		/// Check, annotations are included here.
		/// </summary>
		private IEnumerable<MicroFlowObject> GetNextFlowObjects()
		{
			return Objects.Where(obj => obj.GetIncomingSequenceFlows().Count == 0);
		}

		/// <summary>
		/// Collects the body's actions first, walking depth-first from each start candidate and
		/// sharing visitedObjects so nothing is visited twice, then appends what the base
		/// implementation returns.
		/// </summary>
		protected override IEnumerable<MicroflowAction> GetActionsDepthFirstInner(HashSet<MicroFlowObject> visitedObjects)
		{
			return GetNextFlowObjects().SelectMany(start => start.GetActionsDepthFirst(visitedObjects))
				.Concat(base.GetActionsDepthFirstInner(visitedObjects));
		}		

		public IEnumerable<Pointer<string>> Variables
		{
			// Exposes ListVariableName as a read/write pointer, followed by whatever variables the
			// breakpoint contributes.
			get { return ObjectUtil.Singleton(PointerUtil.New(() => ListVariableName, v => { ListVariableName = v; })).Concat(Breakpoint.GetVariables(this)); }
		}

		#region Inner Flows logic

		/// <summary>
		/// Gathers every flow that touches an inner object, in either direction, so a flow linking
		/// an inner object to something outside is included too.
		/// </summary>
		public List<Flow> GetInternalFlows()
		{
			List<Flow> flows = new List<Flow>();

			foreach (var obj in ObjectCollection.GetAllMicroFlowObjects(true))
			{
				foreach (var flow in obj.GetOutgoingFlows())
				{
					// A flow between two inner objects shows up as both outgoing and incoming; the
					// Contains check keeps just one entry for it.
					if (flows.Contains(flow)) 
						continue;

					flows.Add(flow);
				}

				foreach (var flow in obj.GetIncomingFlows())
				{
					if (flows.Contains(flow)) 
						continue;

					flows.Add(flow);
				}
			}

			return flows;
		}

		public bool IsInternalFlow(Flow flow)
		{
			// Rebuilds the full list on each call, so the cost grows with the number of inner
			// objects and flows.
			return GetInternalFlows().Contains(flow);
		}

		#endregion

		// IContextMenuProvider Members
		public override List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location)
		{
			var menuItems = new List<ToolStripItem>();
			// The add menu gets the clicked location so that new objects are placed inside this
			// loop at that point.
			menuItems.Add(MicroflowBase.GetAddMenu(this, location));
			menuItems.Add(new ToolStripSeparator());
			var setErrorHandlingItem = new ToolStripMenuItem("Set error handling...", imgError,
				(sender, args) =>
				{
					using (var dlg = new SetErrorHandlingForm(this))
						dlg.ShowDialog();
				});
			menuItems.Add(setErrorHandlingItem);
			menuItems.Add(new ToolStripSeparator());
			Breakpoint.AddContextMenuItems(this, menuItems);
			menuItems.Add(new ToolStripSeparator());
			menuItems.Add(new ToolStripMenuItem("Select loop", imgLoopActivity));
			menuItems.Add(new ToolStripSeparator());
			menuItems.AddRange(base.GetExtraContextMenuItems(editor, location));

			return menuItems;
		}

		// IUsageChecker Members
		public override void CollectUsages(Usages usages)
		{
			// Usages come from the inner objects as well, so references made only inside the loop
			// body still count.
			foreach (var obj in Objects)
			{
				obj.CollectUsages(usages);
			}

			Breakpoint.CollectUsages(this, usages);
		}

		// IErrorChecker Members
		public override void Check(Problems problems)
		{
			// An empty name reports an error and skips the type lookup completely.
			if (ListVariableName == "")
				problems.AddError("No variable specified to iterate over.").At(this);
			else
			{
				var variable = FindScopeVariable(ListVariableName);
				if (!variable.DataType.IsList)
					problems.AddError("Variable '{0}' should be of type List, but is of type {1}.", variable.Name, variable.DataType).At(this);
			}

			if(VariableName == "")
				problems.AddError("Iterator name is not set.").At(this);

			// A start point is any non-annotation inner object with no incoming sequence flow; an
			// empty loop has none, and two of them are reported together on both objects.
			Func<MicroFlowObject, bool> startFilter = obj => obj.GetIncomingSequenceFlows().Count == 0 && !(obj is Annotation);
			List<MicroFlowObject> starts = Objects.Where(startFilter).ToList();

			if (starts.Count > 1)
				problems.AddError("A loop should only contain a single start point.").AtMany(starts);

			// Each inner object is checked too, so problems inside the body are reported along
			// with the loop's own.
			foreach (MicroFlowObject obj in Objects)
			{
				obj.Check(problems);
			}

			Breakpoint.Check(this, problems);
		}

		public void Postprocess()
		{
			Breakpoint.PostprocessCondition(this);
		}

		// IDragDropTarget Members
		public Result Accepts(object obj)
		{
			// Drops onto the loop go straight into the inner collection, so the inner collection's
			// rules decide what is accepted.
			return ObjectCollection.Accepts(obj);
		}

		public void Drop(object obj, Point location)
		{
			ObjectCollection.Drop(obj, location);
		}

		// ICanThrowError members
		public bool ThrowsError { get { return true; } }

		public bool ThrowsCustomError { get { return false; } }

		/// <summary>
		/// Returns the error handling type for the <see cref="Activity"/> def.
		/// </summary>
		[ModelProperty("ErrorHandlingType", RetentionType.Many)]
		public ErrorHandlingType ErrorHandlingType
		{
			get
			{
				return _errorHandlingType.Value;
			}
			set
			{
				UndoManager.PropDo(this, "error handling type", () => _errorHandlingType.Value = value);
			}
		}

		public List<ErrorHandlingType> GetAllowedErrorHandlingTypes()
		{
			return new List<ErrorHandlingType> { ErrorHandlingType.Rollback, ErrorHandlingType.Continue };
		}

		// ICopyable members
		public ICopyable GetCopy()
		{
			// Copies into the same Container, with MicroFlowObjectCollection passed as the type to
			// Replicator.
			return Replicator.MakeCopy(this, Container, typeof(MicroFlowObjectCollection));
		}

		// IDocumentObject
		public override string GetHelpPageName()
		{
			return "Loop";
		}

		// IVisibleObject
		public override Pen DefaultBorderPen
		{
			get
			{
				return borderPen;
			}
		}

		[Browsable(false)]
		public Point Location
		{
			get
			{
				// Top-left corner of the current rectangle, computed again on each read.
				return GetRectangle().Location;
			}
		}

		#region Paint logic

		internal override void DragDraw(Graphics g, Size offset, Pen pen)
		{
			// Plain drag drawing excludes no inner objects and highlights no selection.
			DragDraw(g, offset, null, null, pen);
		}

		/// <summary>
		/// Draw order sets stacking: the outline, then the inner objects, then the iterator badge,
		/// then the breakpoint marker near the top-right corner.
		/// </summary>
		internal void DragDraw(Graphics g, Size offset, List<MicroFlowObject> excludedObjects, MicroFlowObject selection, Pen pen)
		{
			Rectangle rect = GetRectangle(offset);

			DrawOutline(g, rect);

			ObjectCollection.Draw(g, excludedObjects, selection, offset);

			DragDrawIterator(g, offset, pen);

			Breakpoint.DrawBreakpointImage(this, g, rect.Right - 10, rect.Top - 6);
		}

		internal void DragDrawIterator(Graphics g, Size offset, Pen pen)
		{
			Rectangle rect = GetRectangle(offset);
			// The iterator badge is a fixed 30x30 box placed 20 units in from the loop's top-left
			// corner, with the loop image drawn 6 right and 10 down inside it.
			Rectangle iteratorRect = new Rectangle(rect.X + 20, rect.Y + 20, 30, 30);
			MicroflowParameter.StaticDragDraw(g, iteratorRect, VariableName, VariableDataType, pen);
			g.DrawImage(imgLoop, new Point(iteratorRect.X + 6, iteratorRect.Y + 10));
		}


		private void DrawOutline(Graphics g, Rectangle rect)
		{
			// The shared captionFormat is set to top-left alignment as a side effect of drawing
			// the outline.
			captionFormat.Alignment = StringAlignment.Near;
			captionFormat.LineAlignment = StringAlignment.Near;

			using (GraphicsPath path = GetPath(rect))
			{
				// A vertical gradient from white to a light blue, filled inside the shape path and
				// then outlined in gray.
				Brush brush = new LinearGradientBrush(rect, Color.White, Color.FromArgb(225, 235, 250), LinearGradientMode.Vertical);
				g.FillPath(brush, path);
				g.DrawPath(borderPen, path);
			}			
		}
		#endregion

		#region Resize logic

		internal override void Resize(Rectangle outlineRectangle, DragHandle nearestHandle, bool shiftPressed)
		{
			// The whole resize is one undo step recorded against Container, covering the new size,
			// the new centre and the moves of the inner objects.
			UndoManager.Do(Container, "resize flow object", () =>
				{
					Rectangle rect = GetRectangle();
					// A positive difference means the edge moved outward; for example, a top
					// moving from 100 to 80 gives heightDiff 20.
					int heightDiff = rect.Top - outlineRectangle.Top;
					int widthDiff = rect.Left - outlineRectangle.Left;
					Size = outlineRectangle.Size;
					SetMiddlePoint(Util.GetMiddlePoint(outlineRectangle));
					Container.MoveToFront(this, outlineRectangle);
					Point middlePoint;

					foreach (MicroFlowObject obj in ObjectCollection.Objects)
					{
						middlePoint = obj.GetMiddlePoint();

						// Objects move vertically only when a top handle is dragged or Shift is
						// held; with bottom handles the top edge stays put, so they do not move.
						if (shiftPressed || nearestHandle == DragHandle.TopLeft || nearestHandle == DragHandle.TopRight)
							obj.SetMiddlePoint(new Point(middlePoint.X, middlePoint.Y + heightDiff));

						middlePoint = obj.GetMiddlePoint();

						// Horizontal moves follow the left-side handles or Shift, mirroring the
						// vertical rule for the left edge.
						if (shiftPressed || nearestHandle == DragHandle.BottomLeft || nearestHandle == DragHandle.TopLeft)
							obj.SetMiddlePoint(new Point(middlePoint.X + widthDiff, middlePoint.Y));
					}
				});
		}

		/// <summary>
		/// The grab area is the loop's top-left corner plus offset, sized like DRAG_IMAGE converted
		/// back from the zoom level so it stays the same size on screen.
		/// </summary>
		private Rectangle GetSelectionRectangle(Size offset, int zoomPercentage)
		{
			var rect = GetRectangle();
			rect.X += offset.Width;
			rect.Y += offset.Height;
			rect.Width = Util.UnZoomLength(zoomPercentage, DRAG_IMAGE.Width);
			rect.Height = Util.UnZoomLength(zoomPercentage, DRAG_IMAGE.Height);
			return rect;
		}

		internal Rectangle GetSelectionRectangle(int zoomPercentage)
		{
			return GetSelectionRectangle(Size.Empty, zoomPercentage);
		}

		/// <summary>
		/// Returns the minimal size of the loop
		/// </summary>
		/// <returns></returns>
		protected override Size GetMinimumSize()
		{
			return minimumSize;
		}

		/// <summary>
		/// Returns the minimal rectangle of the loop. This is the smallest rectangle containing all the objects
		/// in the loop.
		/// </summary>
		/// <param name="keepMiddlePoint"></param>
		/// <param name="handle"></param>
		/// <returns></returns>
		internal override Rectangle GetMinimumRectangle(bool keepMiddlePoint, DragHandle handle)
		{
			Rectangle rect = GetRectangle();
			// The seeds come from the opposite edges of the loop's own rectangle, so the first
			// inner object always replaces them when it lies inside the loop.
			int minLeft = rect.Bottom, minTop = rect.Right, maxRight = rect.Top, maxBottom = rect.Left;

			//If there are no objects inside the loop, then return minimum size.
			if (ObjectCollection.Objects.Count == 0)
				return base.GetMinimumRectangle(keepMiddlePoint, handle);

			foreach (MicroFlowObject obj in ObjectCollection.Objects)
			{
				// minTop collects the smallest Left, minLeft the smallest Top, maxRight the
				// largest Bottom and maxBottom the largest Right.
				Rectangle objRect = obj.GetRectangle();
				minLeft = Math.Min(objRect.Top, minLeft);
				minTop = Math.Min(objRect.Left, minTop);
				maxRight = Math.Max(objRect.Bottom, maxRight);
				maxBottom = Math.Max(objRect.Right, maxBottom);
			}

			// For example, children spanning x 40..140 and y 60..90 give a rectangle at (40, 60)
			// sized 100x30.
			return new Rectangle(minTop, minLeft, maxBottom - minTop, maxRight - minLeft);
			
		}

		#endregion
	}
}
