using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Common.Tasks;
using Zenranix.Modeler.MicroFlows.Actions;
using Zenranix.Modeler.MicroFlows.Actions.Calls.MicroflowCallActions;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Images;

namespace Zenranix.Modeler.MicroFlows
{
	[ModelClass("Microflows", "MicroflowBase")]
	public abstract class MicroflowBase : NamedDocument, IMicroflowBase, IMicroflowOrLoop, ICopyable, IDeletable, IHasTasks, IPostprocess, IDragDropTarget, IDynamicImageProvider
	{
		private MicroFlowObjectCollection objectCollection;
		private readonly UndoAwareList<Flow> flows;
		private readonly UndoAware<DataType> _returnType;
		private readonly UndoAware<bool> _applyEntityAccess;
		private readonly UndoAware<bool> _markAsUsed;

		public static readonly ReadOnlyList<DataTypeKind> ALLOWED_PARAMETER_TYPES = new List<DataTypeKind>
		{
			DataTypeKind.Object,
			DataTypeKind.List,
			DataTypeKind.Boolean,
			DataTypeKind.DateTime,
			DataTypeKind.Enumeration,
			DataTypeKind.Float,
			DataTypeKind.Integer,
			DataTypeKind.String
		}.ReadOnly();
		private static readonly Image imgEventStart = Resources.event_start;
		private static readonly Image imgEventEnd = Resources.event_end;
		private static readonly Image imgEventError = Resources.event_error;
		private static readonly Image imgActivity = Resources.Activity;
		private static readonly Image imgLoop = Resources.looped_activity;
		private static readonly Image imgSplit = Resources.gateway_split;
		private static readonly Image imgMerge = Resources.gateway_merge;
		private static readonly Image imgInheritence = Resources.gateway_inheritance;
		private static readonly Image imgContinue = Resources.event_continue;
		private static readonly Image imgBreak = Resources.event_break;
		private static readonly Image imgAnnotation = Resources.comment;
		private static readonly Image imgInput = Resources.inputobject;
		private static readonly Bitmap quickFixIcon = Resources.QuickFix;
		private static readonly Image microflowIcon = Resources.microflow;
		private Image image;

		public abstract DataTypeKind[] GetAllowedReturnTypes();

		internal abstract void EditProperties();

		protected MicroflowBase(IFolder container, string name, bool isRule)
			: base(container, name)
		{
			flows = new UndoAwareList<Flow>(this);
			objectCollection = new MicroFlowObjectCollection(this);
			_returnType = new UndoAware<DataType>(this, (isRule ? DataType.Boolean : DataType.Void));
			_applyEntityAccess = new UndoAware<bool>(this, false);
			_markAsUsed = new UndoAware<bool>(this, false);
		}

		/// <summary>
		/// Initializes a newly created microflow with a start and end event.
		/// </summary>
		public void Init()
		{
			// JustDo is used so that creating the initial content does not show up as a
			// user-visible undo step.
			UndoManager.JustDo(this, () =>
			{
				// Start and end are placed 600 pixels apart on one row; connection indexes 1 and 3
				// select which connection point of each event the first flow uses.
				var startEvent = new StartEvent(ObjectCollection, new Point(100, 200));
				var endEvent = new EndEvent(ObjectCollection, new Point(700, 200));
				ObjectCollection.AddMicroFlowObject(startEvent, startEvent.GetRectangle());
				ObjectCollection.AddMicroFlowObject(endEvent, endEvent.GetRectangle());
				AddFlow(new SequenceFlow(this, startEvent, 1, endEvent, 3));
			});
		}

		/// <summary>
		/// If true, this microflow will be excluded from the list of unused documents.
		/// A microflow that is seen as unused because don't have callers anymore does not anymore appear in the list of unused documents.
		/// </summary>
		[ModelProperty("MarkAsUsed", RetentionType.Document)]
		public bool MarkAsUsed
		{
			get { return _markAsUsed.Value; }
			set { UndoManager.PropDo(this, "mark as used", () => { _markAsUsed.Value = value; }); }
		}

		public override bool UsedImplicitly
		{
			// A flow marked as used is not counted among unused documents even when nothing calls
			// it.
			get { return MarkAsUsed; }
		}

		[ModelProperty("ObjectCollection", RetentionType.DbStorageAndLoadFully)]
		public MicroFlowObjectCollection ObjectCollection
		{
			get { return objectCollection; }
			set { objectCollection = value; }
		}

		[ModelProperty("Flows", RetentionType.Document, Mergeable = true)]
		protected UndoAwareList<Flow> DbFlows
		{
			get { return flows; }
		}

		public ReadOnlyList<Flow> Flows
		{
			get { return flows.ReadOnly(); }
		}

		/// <summary>
		/// When loading microflows into memory for actual execution, it is safe to keep a direct flow of what are the next activities to execute.
		/// This is kept here for easy reference.
		/// Do not use this property for the microflow modeler.
		/// Do not use this in custom actions. These flows can change behind the scenes, e.g. if you do a microflow call that changes the flow.
		/// </summary>
		[ModelProperty("SequenceFlows", RetentionType.Runtime)]
		public List<SequenceFlow> RuntimeSequenceFlows
		{
			get { return GetSequenceFlows(); }
		}

		public Point Location
		{
			get
			{
				// The flow itself sits at the origin; its objects hold the real positions.
				return new Point(0, 0);
			}
		}

		[ModelProperty("ReturnType", RetentionType.DbStorageAndLoadFully)]
		protected DataType DbReturnType
		{
			get { return _returnType.Value; }
			set { _returnType.Value = value; }
		}

		public DataType ReturnType
		{
			get { return DbReturnType; }
			set { UndoManager.PropDo(this, "return type", () => { DbReturnType = value; }); }
		}

		[ModelProperty("ApplyEntityAccess", RetentionType.DbStorageAndLoadFully)]
		public bool ApplyEntityAccess
		{
			get { return _applyEntityAccess.Value; }
			set { UndoManager.PropDo(this, "apply entity access", () => { _applyEntityAccess.Value = value; }); }
		}

		[OldStyle("Use RegisterTasks")]
		public static ToolStripMenuItem GetAddMenu(LoopedActivity loop, Point location)
		{
			// Menu items place the new object at the grid-snapped click point rather than at the
			// exact mouse position.
			var gridLocation = Util.SnapToGrid(location);
			return new ToolStripMenuItem("Add")
			{
				DropDownItems =
				{
					new ToolStripMenuItem("Activity", imgActivity, (param0, param1) =>
					{
						var activity = new ActionActivity(loop.ObjectCollection, gridLocation, "Activity");
						loop.ObjectCollection.AddMicroFlowObject(activity, new Rectangle(gridLocation, activity.DefaultSize));
					}), new ToolStripSeparator(),
					new ToolStripMenuItem("Exclusive split", imgSplit, (param0, param1) =>
					{
						var excl = new ExclusiveSplit(loop.ObjectCollection, gridLocation);
						loop.ObjectCollection.AddMicroFlowObject(excl, new Rectangle(gridLocation, excl.DefaultSize));
					}), new ToolStripMenuItem("Merge", imgMerge, (param0, param1) =>
					{
						var cMerge = new ExclusiveMerge(loop.ObjectCollection, gridLocation);
						loop.ObjectCollection.AddMicroFlowObject(cMerge, new Rectangle(gridLocation, cMerge.DefaultSize));
					}), new ToolStripMenuItem("Inheritance split", imgInheritence, (param0, param1) =>
					{
						var split = new InheritanceSplit(loop.ObjectCollection, gridLocation);
						loop.ObjectCollection.AddMicroFlowObject(split, new Rectangle(gridLocation, split.DefaultSize));
					}), new ToolStripSeparator(),
					new ToolStripMenuItem("Loop", imgLoop, (param0, param1) =>
					{
						var newLoop = new LoopedActivity(loop.ObjectCollection, gridLocation);
						loop.ObjectCollection.AddMicroFlowObject(newLoop, new Rectangle(gridLocation, newLoop.DefaultSize));
					}), new ToolStripMenuItem("Continue event", imgContinue, (param0, param1) =>
					{
						var ce = new ContinueEvent(loop.ObjectCollection, gridLocation);
						loop.ObjectCollection.AddMicroFlowObject(ce, new Rectangle(gridLocation, ce.DefaultSize));
					}), new ToolStripMenuItem("Break event", imgBreak, (param0, param1) =>
					{
						var be = new BreakEvent(loop.ObjectCollection, gridLocation);
						loop.ObjectCollection.AddMicroFlowObject(be, new Rectangle(gridLocation, be.DefaultSize));
					}), new ToolStripSeparator(),
					new ToolStripMenuItem("Annotation", imgAnnotation, (param0, param1) =>
					{
						var annotation = new Annotation(loop.ObjectCollection, gridLocation);
						loop.ObjectCollection.AddMicroFlowObject(annotation, new Rectangle(gridLocation, annotation.DefaultSize));
					})
				}
			};
		}

		internal void RenameVariable(string oldName, string newName)
		{
			// Objects with no variable name are not renamed, because an empty old name would match
			// every unnamed object.
			if (oldName == "")
				return; // No microflow objects were using the old variable name if it was empty. But the new variable name could already exist.
			UndoManager.Do(this, string.Format("rename variable '{0}' to '{1}'", oldName, newName), () =>
			{
				foreach (var o in GetAllMicroFlowObjects(true))
				{
					var useVar = o as IUseVariableBase;
					if (useVar != null)
						UseVariablesUtil.RenameVariable(useVar, oldName, newName);
				}
			});
		}

		internal string GetUniqueVariableName(string prefix, bool numberOneBehindFirst = false)
		{
			if (GetProject().Settings.LowerCaseMicroflowVariables)
				prefix = prefix.LowerCaseFirst();
			// With numberOneBehindFirst the first candidate is prefix_1; on a clash the loop still
			// continues from _2.
			var unique = prefix + (numberOneBehindFirst ? "_1" : "");
			// Global variables from the plugin registry are reserved as well as every variable
			// defined anywhere in the flow, including inside loops.
			var names = PredefinedVariables.Select(v => v.Name).Concat(GetVariableNames()).ToSet();
			var i = 2;
			// Names are compared ignoring case, so "Order" blocks "order"; numbering starts at 2,
			// giving prefix, prefix_2, prefix_3 (or prefix_1, prefix_2 when numberOneBehindFirst
			// is set).
			while (names.ContainsIgnoreCase(unique))
			{
				unique = prefix + "_" + (i++);
			}
			return unique;
		}

		internal List<string> GetVariableNames()
		{
			return GetAllMicroFlowObjects(true)
				.SelectNotNull(VariableSourceUtil.GetVariableDefinition)
				.Select(v => v.Name)
				.ToList();
		}

		internal bool IsInputVariable(string variableName)
		{
			var parameters = GetAll<MicroflowParameter>();
			return parameters.Any(parameter => parameter.Name == variableName);
		}

		internal HashSet<Variable> PredefinedVariables
		{
			get { return Plugins.PluginBase<GlobalVariableRegistry>.Instance.GetGlobalVariables(GetProject()).ToSet(); }
		}

		internal Variable FindVariable(string name)
		{
			// An empty name is never looked up, as every object without a variable would match it.
			if (name == "")
				return null; // Because a microflow object without variable name would be still be the last one with an empty '' variable, I can't find anything.

			// Predefined (global) variables take precedence over a flow variable with the same
			// name.
			var predef = PredefinedVariables.FirstOrDefault(v => v.Name == name);
			if (predef != null)
				return predef;

			foreach (var o in GetAllMicroFlowObjects(true))
			{
				var vd = VariableSourceUtil.GetVariableDefinition(o);
				if (vd != null && vd.Name == name)
					return new Variable(o, vd.Name, vd.DataType, true);
			}

			return null;
		}

		internal void DrawFlows(Graphics g)
		{
			DrawFlows(g, Size.Empty, null, null, false);
		}

		internal void DrawFlows(Graphics g, Flow selection)
		{
			DrawFlows(g, Size.Empty, selection, null, false);
		}

		/// <param name="offset">Moves selected object (dragObjects) this much</param>
		/// <param name="selection">The selected flow, which is drawn as thick in stead of thin</param>
		/// <param name="dragObjects">When moving a bunch of objects, this contains the objects that are moved so we can move the largest possible part of the flow connections</param>
		/// <param name="excludeSelection">If true then the selected flow is skipped in the drawing</param>
		internal void DrawFlows(Graphics g, Size offset, Flow selection, IList<MicroFlowObject> dragObjects, bool excludeSelection)
		{
			foreach (var flow in Flows)
			{
				if (excludeSelection && flow == selection)
					continue;
				var pen = Flow.GetPen(flow, flow == selection, flow.IsValid().Successful);
				// During a drag each end of a flow moves by the offset only if its object is among
				// the dragged objects, so flows between two dragged objects move whole and others
				// stretch.
				var hasDragObj = false;
				var endDragObj = false;
				if (dragObjects != null)
				{
					foreach (var obj in dragObjects)
					{
						// Contains also matches objects nested in a dragged loop, so their flows
						// move with the loop.
						if (obj.Contains(flow.Origin))
							hasDragObj = true;
						if (obj.Contains(flow.Destination))
							endDragObj = true;
					}
				}
				if (!hasDragObj && !endDragObj)
				{
					// Only the selected curved flow is drawn with its curve handles.
					flow.Draw(g, flow.IsCurved && flow == selection, Size.Empty, pen);
				}
				else
				{
					Point p1 = flow.Origin.GetConnectionPoints()[flow.OriginConnectionIndex];
					Point p2 = flow.Destination.GetConnectionPoints()[flow.DestinationConnectionIndex];

					if (hasDragObj)
						p1 += offset;
					if (endDragObj)
						p2 += offset;

					flow.Draw(g, flow.Origin, p1, flow.OriginBezierVector, p2, flow.DestinationBezierVector, selection == flow, pen);
				}
			}
		}

		/// <summary>
		/// Returns all sequence flows in this microflow. The result will not include
		/// Generalizations.
		/// </summary>
		/// <returns></returns>
		public List<SequenceFlow> GetSequenceFlows()
		{
			return Flows.OfType<SequenceFlow>().ToList();
		}

		/// <summary>
		/// Add a Flow to this Microflow
		/// </summary>
		/// <param name="flow">The Flow to add</param>
		public void AddFlow(Flow flow)
		{
			UndoManager.Do(this, "add flow", () =>
			{
				// The container is set inside the undo step, so undoing the add also reverses it.
				flow.Container = this;
				flows.Add(flow);
			});
		}

		/// <summary>
		/// Remove a Flow from this Microflow
		/// </summary>
		/// <param name="flow">The Flow to remove</param>
		public void RemoveFlow(Flow flow)
		{
			UndoManager.Do(this, "remove " + Description.Type(flow, true), () => flows.Remove(flow));
		}

		/// <summary>
		/// Returns a list of all input parameters of the microflow.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<Variable> GetInputVariables()
		{
			return GetParameters().Select(p => new Variable(p, p.Name, p.Type, true));
		}

		/// <summary>
		/// Returns a list of all microflow objects of a specified type.
		/// If T is IMicroflowObject, then all objects are returned.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns></returns>
		public List<T> GetAll<T>() where T : IMicroflowObject
		{
			return GetAllMicroFlowObjects(true).OfType<T>().ToList();
		}

		/// <summary>
		/// Gets all microflow objects in this microflow. The microflow
		/// objects in nested objectCollections (loops) are also returned.
		/// </summary>
		public List<MicroFlowObject> GetAllMicroFlowObjects(bool includeContainers)
		{
			return ObjectCollection.GetAllMicroFlowObjects(includeContainers);
		}

		/// <summary>
		/// Gets all looped activities in this microflow (including these inside other loops)
		/// </summary>
		/// <returns></returns>
		public List<LoopedActivity> GetAllNestedActivities(bool outsideIn)
		{
			var result = new List<LoopedActivity>();
			GetAllNestedActivities(result, ObjectCollection, outsideIn);
			return result;
		}

		private static void GetAllNestedActivities(List<LoopedActivity> result, MicroFlowObjectCollection collection, bool outsideIn)
		{
			foreach (var obj in collection.Objects)
			{
				var loop = obj as LoopedActivity;
				if (loop != null)
				{
					// outsideIn adds each loop before the loops it contains; otherwise inner loops
					// come first.
					if (outsideIn)
						result.Add(loop);
					GetAllNestedActivities(result, loop.ObjectCollection, outsideIn);
					if (!outsideIn)
						result.Add(loop);
				}
			}
		}

		/// <summary>
		/// Returns a Rectangle representing an arbritarily large and positioned) area.
		/// </summary>
		/// <returns></returns>
		public Rectangle GetRectangle()
		{
			// Half of int.MinValue as origin with int.MaxValue extent spans roughly -1073741824 to
			// 1073741823 on each axis, so the area covers any reachable point without the right or
			// bottom edge overflowing int.
			return new Rectangle(int.MinValue / 2, int.MinValue / 2, int.MaxValue, int.MaxValue);
		}

		/// <summary>
		/// Computes the outline of a rectangle based on a middlepoint and a size.
		/// </summary>
		/// <param name="middlePoint"></param>
		/// <param name="size"></param>
		/// <returns></returns>
		public static Rectangle ComputeOutline(Point middlePoint, Size size)
		{
			var x = middlePoint.X - size.Width / 2;
			var y = middlePoint.Y - size.Height / 2;

			return new Rectangle(x, y, size.Width, size.Height);
		}

		/// <summary>
		/// Returns the microflow object collection that is or should be the container of a piece of selection at given location
		/// </summary>
		/// <param name="location"></param>
		/// <param name="dragObj"></param>
		/// <returns></returns>
		public MicroFlowObjectCollection FindCollectionAt(Point location, MicroFlowObject dragObj)
		{
			return objectCollection.FindCollectionAt(location, dragObj);
		}

		/// <summary>
		/// Return the flow at the specified location. Makes sure that the start point is not taken into account (pixel border is smaller).
		/// </summary>
		/// <param name="rect"></param>
		/// <param name="excludedFlows">Additional flows that must be excluded.</param>
		/// <returns></returns>
		public Flow FindFlowAt(Rectangle rect, List<Flow> excludedFlows = null)
		{
			foreach (var flow in Flows)
			{
				if (excludedFlows != null && excludedFlows.Contains(flow))
					continue;
				// The probe rectangle is shrunk by 5 pixels on every side, so a 20x20 hit box
				// becomes 10x10 at offset (5,5); a flow must pass through the inner part, not just
				// graze the border. A rectangle narrower than 10 pixels gets a negative size here.
				if (flow.GoesThrough(new Rectangle(rect.X + 5, rect.Y + 5, rect.Width - 10, rect.Height - 10)))
				{
					return flow;
				}
			}
			return null;
		}

		/// <summary>
		/// Traverses the entire microflow graph. If stepIntoCallCode == null the microflow does not step into direct microflow
		/// calls, otherwise this code is invoked for step into microflow calls (and we step in).
		/// Note that the microflow could be invalid (multiple start nodes, no start node, unconnected).
		/// </summary>
		/// <param name="stepIntoCallCode"></param>
		/// <param name="code"></param>
		public void ForeachObjectDo([CanBeNull] Action<Microflow> stepIntoCallCode, Action<MicroFlowObject> code)
		{
			ForeachObjectDo(stepIntoCallCode, code, new List<MicroflowBase>());
		}

		internal void ForeachObjectDo([CanBeNull] Action<Microflow> stepIntoCallCode, Action<MicroFlowObject> code, List<MicroflowBase> visitedMicroFlows)
		{
			visitedMicroFlows.Add(this);
			ObjectCollection.ForeachObjectDo(stepIntoCallCode, code, visitedMicroFlows);
		}

		/// <summary>
		/// Creates parameters from <paramref name="newParameters"/> and makes the first EndEvent return true if the return type is boolean.
		/// <param name="newParameters"></param>
		/// <param name="newReturnType"></param>
		/// </summary>
		public void InitParametersAndReturnType(IEnumerable<NameAndType> newParameters, DataType newReturnType)
		{
			// Parameters are laid out left to right on row y=0, 120 pixels apart: 100, 220, 340
			// and so on.
			var x = 100;
			foreach (var parameter in newParameters)
			{
				// Parameter names follow the project's lower-case-first setting, just as generated
				// variable names do.
				var varName = GetProject().Settings.LowerCaseMicroflowVariables ? parameter.Name.LowerCaseFirst() : parameter.Name;
				var mfParam = new MicroflowParameter(objectCollection, new Point(x, 0), varName, parameter.Type);
				objectCollection.AddMicroFlowObject(mfParam);
				x += 120;
			}
			// An unknown return type is stored as Void, but the Boolean check below still uses the
			// type that was passed in.
			ReturnType = newReturnType.IsKnown ? newReturnType : DataType.Void;
			if (newReturnType.Kind == DataTypeKind.Boolean)
			{
				// Indexing [0] throws when the flow has no end event; this relies on a flow
				// created by Init, which adds exactly one.
				var lastEvent = GetAll<EndEvent>()[0]; // There can only be one, or else it doesn't open in an editor.
				lastEvent.ReturnValue = MicroFlowExpression.FromString("true"); // there can already be an expression, if it has e.g. been copied or converted from a microflow.
			}
		}

		public void Postprocess()
		{
			new ScopeAlgorithm(this).CalculateScopeVariables();
		}

		public override void CollectUsages(Usages usages)
		{
			ReturnType.CollectUsages(this, usages, "Return type");
			ObjectCollection.CollectUsages(usages);
			foreach (Flow flow in flows)
			{
				flow.CollectUsages(usages);
			}
		}

		public override void Check(Problems problems)
		{
			base.Check(problems);

			CheckSingleStartEvent(problems);

			// If variable definition is invalid, we can't continue, as we may depend on proper variable definition
			// if some action depends on the variable. This is for example the case with actions that need to have
			// their return type determined and as such call the GetReturnType which may depend on a variable.
			if (!CheckVariables(problems))
				return;

			// Only top-level objects are checked here; objects inside loops are not visited by
			// this loop.
			foreach (var o in ObjectCollection.Objects)
			{
				// Start events, parameters and annotations are the only objects allowed to have no
				// incoming sequence flow.
				if (!(o is StartEvent) && !(o is MicroflowParameter) && !(o is Annotation) && o.GetIncomingSequenceFlows().Count == 0)
					problems.AddError("{0} is unreachable.", Description.Type(o, false)).At(o);

				// Only end and error events, annotations and parameters may lack an outgoing flow;
				// every other object must lead somewhere.
				if (!(o is EndEvent) && !(o is ErrorEvent) && !(o is Annotation) && !(o is MicroflowParameter) && o.GetOutgoingSequenceFlows(true).Count == 0)
					problems.AddError("{0} cannot be the last object of a flow.", Description.Type(o, false)).At(o);

				o.Check(problems);
			}

			foreach (var flow in Flows)
			{
				flow.Check(problems);
			}

			CheckMicroflowIsEmpty(problems);

			// Entity access checks
			if (ApplyEntityAccess)
			{
				CheckThatErrorAndSoapFaultAttributesAreNotUsed(problems);
			}
		}

		private void CheckThatErrorAndSoapFaultAttributesAreNotUsed(Problems problems)
		{
			var usages = Usages.CollectUsages(this);
			// With entity access applied, any reference to an attribute of the System error or
			// SOAP fault entities gives an error at the place where it is used.
			foreach (var usage in usages.GetAllUsages())
				foreach (var attr in usage.ToplevelIdentifiers.OfType<DomainModels.AttributeIdentifier>())
					if (attr.ParentId.Equals(SystemModule.ErrorId) || attr.ParentId.Equals(SystemModule.SoapFaultId))
						problems.AddError("For security reasons, attributes of System.Error and System.SoapFault cannot be accessed in microflows that apply entity access (yellow background). Pass the error object to a microflow that does not apply entity access if you want to inspect it.").At(usage.Origin);
		}

		private void CheckSingleStartEvent(Problems problems)
		{
			var startEvents = GetAll<StartEvent>();
			// Zero start events is reported on the flow itself; several are reported on each of
			// them.
			if (startEvents.Count != 1)
			{
				var error = problems.AddError("A microflow should contain a single start event.");
				if (startEvents.Count == 0)
					error.At(this);
				else
					error.AtMany(startEvents);
			}
		}

		private void CheckMicroflowIsEmpty(Problems problems)
		{
			// A flow that does nothing has exactly a start event, an end event without return
			// value, and the single flow joining them; both object orders are tried because the
			// collection order is not fixed.
			if (ObjectCollection.Objects.Count == 2 && Flows.Count == 1)
			{
				if (MicroflowDoesNothing(ObjectCollection.Objects[0], ObjectCollection.Objects[1], Flows[0]) ||
				    MicroflowDoesNothing(ObjectCollection.Objects[1], ObjectCollection.Objects[0], Flows[0]))
				{
					problems.AddWarning("Microflow does not do anything.").At(this);
				}
			}
		}

		private static bool MicroflowDoesNothing(MicroFlowObject start, MicroFlowObject end, Flow flow)
		{
			return (start is StartEvent) && (end is EndEvent) && ((EndEvent) end).ReturnValue == null && flow.Origin == start && flow.Destination == end;
		}

		private bool CheckVariables(Problems problems)
		{
			var definedVariables = new Dictionary<string, MicroFlowObject>();
			// Scope checks need the full map of defined names, so they run only when there are no
			// duplicates or reserved names.
			var success = CheckForDuplicateVariables(problems, definedVariables);
			if (!success)
				return false;
			// success is passed by ref so a scope or undefined-variable error also makes the whole
			// variable check fail.
			var usedVariables = CheckWhetherUsedVariablesExistAndAreInScope(problems, definedVariables, ref success);
			// Unused variables only give warnings and never change the result.
			CheckForUnusedVariables(problems, definedVariables, usedVariables);
			return success;
		}

		private static void CheckForUnusedVariables(Problems problems, Dictionary<string, MicroFlowObject> definedVariables, HashSet<string> usedVariables)
		{
			foreach (var defined in definedVariables)
			{
				ActionActivity aa = defined.Value as ActionActivity;
				// Variables from an action that has a side effect are never reported as unused,
				// since running the action still matters; other objects are always considered.
				bool isActionActivity = true;
				if (aa != null)
					isActionActivity = aa.Action.HasSideEffect == false;
				if (isActionActivity && !usedVariables.Contains(defined.Key))
				{
					// aa may be null here for non-activity definers such as parameters; Apply then
					// yields no call action.
					var callAction = aa.Apply(_ => _.Action) as MicroFlowCallAction;

					var issue = problems.AddWarning("Variable '{0}' is never used.", defined.Key).At(defined.Value);
					if (callAction != null)
						issue.AddTasks(registry => registry.RegisterAction("Ignore microflow return value", Result.Success<Action>(() => UndoManager.PropDo(callAction, "use return value", () => callAction.UseReturnVariable = false)), "", quickFixIcon));

					var param = defined.Value as MicroflowParameter;
					if (param != null)
						issue.AddTasks(registry => registry.RegisterAction("Remove microflow parameter", Result.Success<Action>(() => param.Delete(false)), "", quickFixIcon));
				}
			}
		}

		private HashSet<string> CheckWhetherUsedVariablesExistAndAreInScope(Problems problems, Dictionary<string, MicroFlowObject> definedVariables, ref bool success)
		{
			var usedVariables = new HashSet<string>();
			foreach (var activity in GetAllMicroFlowObjects(true))
			{
				var useVarsActivity = activity as IUseVariableBase;
				if (useVarsActivity != null)
				{
					var variables = UseVariablesUtil.GetUsedVariables(useVarsActivity).ToList();
					usedVariables.AddRange(variables);
					foreach (var variable in variables)
					{
						// A used name is an error when it is not visible from this object, even if
						// it is defined elsewhere in the flow.
						if (activity.FindScopeVariable(variable) == null)
						{
							if (definedVariables.ContainsKey(variable))
								problems.AddError("Variable '{0}' is defined but not in scope at this location.", variable).At(activity);
							else
								problems.AddError("Undefined variable '{0}'.", variable).At(activity);
							success = false;
						}
					}
				}
			}
			return usedVariables;
		}

		private bool CheckForDuplicateVariables(Problems problems, Dictionary<string, MicroFlowObject> definedVariables)
		{
			var success = true;
			var reservedNames = PredefinedVariables.Select(v => v.Name).ToSet();
			foreach (var activity in GetAllMicroFlowObjects(true))
			{
				var vd = VariableSourceUtil.GetVariableDefinition(activity);
				if (vd != null)
				{
					// Reserved names are not added to the definition map, so a reserved name used
					// elsewhere is also reported as undefined.
					if (reservedNames.Contains(vd.Name))
					{
						problems.AddError("Variable name '{0}' is reserved.", vd.Name).At(activity);
						success = false;
					}
					else if (!definedVariables.ContainsKey(vd.Name))
					{
						// The first definer of a name is kept; later ones are each flagged as
						// duplicates.
						definedVariables.Add(vd.Name, activity);
					}
					else
					{
						problems.AddError("Duplicate variable name '{0}'.", vd.Name).At(activity);
						success = false;
					}
				}
			}
			return success;
		}

		public MicroflowBase GetMicroflow()
		{
			return this;
		}

		public virtual void RegisterTasks(TaskRegistry registry, TabbedEditorControl tabbedEditor, Point location)
		{
			// Snapping once here means every item in the Add menu places its object at the same
			// grid point.
			var gridLocation = Util.SnapToGrid(location);
			registry.RegisterCategory("add", 0);
			var addMenu = registry.RegisterMenu("add", "Add", null);

			RegisterStartEnd(gridLocation, addMenu, "startEnd");
			RegisterMicroflowObject(gridLocation, addMenu);
			RegisterMisc(gridLocation, addMenu);
		}

		private void RegisterMisc(Point gridLocation, TaskRegistry addMenu)
		{
			addMenu.RegisterCategory("misc", 3);
			addMenu.RegisterAction("Annotation", Result.Success<Action>(() =>
			{
				var annotation = new Annotation(ObjectCollection, gridLocation);
				ObjectCollection.AddMicroFlowObject(annotation, new Rectangle(gridLocation, annotation.DefaultSize));
			}), "misc", imgAnnotation);
			addMenu.RegisterAction("Parameter", Result.Success<Action>(() =>
			{
				var newParameter = new MicroflowParameter(ObjectCollection, gridLocation, "", DataType.Boolean);
				ObjectCollection.AddMicroFlowObject(newParameter, new Rectangle(gridLocation, newParameter.DefaultSize));
				// A new parameter gets an empty name and Boolean type, and its property editor
				// opens right away so the user can name it.
				newParameter.EditProperties();
			}), "misc", imgInput);
		}

		private void RegisterMicroflowObject(Point gridLocation, TaskRegistry addMenu)
		{
			addMenu.RegisterCategory("activity", 0.5f);
			addMenu.RegisterAction("Activity", Result.Success<Action>(() =>
			{
				var activity = new ActionActivity(ObjectCollection, gridLocation, "Activity");
				ObjectCollection.AddMicroFlowObject(activity, new Rectangle(gridLocation, activity.DefaultSize));
			}), "activity", imgActivity);

			addMenu.RegisterCategory("split", 1);
			addMenu.RegisterAction("Exclusive split", Result.Success<Action>(() =>
			{
				var excl = new ExclusiveSplit(ObjectCollection, gridLocation);
				ObjectCollection.AddMicroFlowObject(excl, new Rectangle(gridLocation, excl.DefaultSize));
			}), "split", imgSplit);

			addMenu.RegisterAction("Merge", Result.Success<Action>(() =>
			{
				var cMerge = new ExclusiveMerge(ObjectCollection, gridLocation);
				ObjectCollection.AddMicroFlowObject(cMerge, new Rectangle(gridLocation, cMerge.DefaultSize));
			}), "split", imgMerge);

			addMenu.RegisterAction("Inheritance split", () =>
			{
				var split = new InheritanceSplit(ObjectCollection, gridLocation);
				ObjectCollection.AddMicroFlowObject(split, new Rectangle(gridLocation, split.DefaultSize));
			}, "split", null, imgInheritence);

			addMenu.RegisterCategory("loop", 2);
			addMenu.RegisterAction("Loop", () =>
			{
				var newLoop = new LoopedActivity(ObjectCollection, gridLocation);
				ObjectCollection.AddMicroFlowObject(newLoop, new Rectangle(gridLocation, newLoop.DefaultSize));
			}, "loop", null, imgLoop);
		}

		private void RegisterStartEnd(Point gridLocation, TaskRegistry registry, string startEnd)
		{
			registry.RegisterCategory(startEnd, 0);
			registry.RegisterAction("Start event", Result.Success<Action>(() =>
			{
				var startEvent = new StartEvent(ObjectCollection, gridLocation);
				ObjectCollection.AddMicroFlowObject(startEvent, new Rectangle(gridLocation, startEvent.DefaultSize));
			}), startEnd, imgEventStart);
			registry.RegisterAction("End event", () =>
			{
				var endEvent = new EndEvent(ObjectCollection, gridLocation);
				ObjectCollection.AddMicroFlowObject(endEvent, new Rectangle(gridLocation, endEvent.DefaultSize));
			}, startEnd, null, imgEventEnd);
			registry.RegisterAction("Error event", () =>
			{
				var errorEvent = new ErrorEvent(ObjectCollection, gridLocation);
				ObjectCollection.AddMicroFlowObject(errorEvent, new Rectangle(gridLocation, errorEvent.DefaultSize));
			}, startEnd, null, imgEventError);
		}

		public Result Accepts(object obj)
		{
			return ObjectCollection.Accepts(obj);
		}

		public void Drop(object obj, Point location)
		{
			ObjectCollection.Drop(obj, location);
		}

		public IList<IMicroflowParameter> GetParameters()
		{
			// Parameters without a name or with an unknown type are left out, so they do not count
			// as inputs.
			return ObjectCollection.Objects.OfType<IMicroflowParameter>().Where(p => p.Name != "" && p.Type.IsKnown).ToList();
		}

		/// <summary>
		/// Adds a flow from outside this class. This method directly uses the added list, instead of undo-aware lists.
		/// </summary>
		/// <param name="flow"></param>
		public void UnsafeAddFlow(Flow flow)
		{
			// This adds directly to the list without undo recording and without setting the flow's
			// container, unlike AddFlow.
			flows.Add(flow);
		}

		/// <summary>
		/// This method is very unsafe!!! Do not touch! It does not remove flows in the original microflow!
		/// It returns a copy of the selection, including the flows that join elements in the selection.
		/// </summary>
		/// <param name="selection"></param>
		/// <returns></returns>
		public Microflow Crop(IList<MicroFlowObject> selection)
		{
			// Flows are collected before the objects are moved into the new flow, while their
			// origin and destination still belong to this one.
			IEnumerable<Flow> flowsInSelection = GetFlowsInSelection(selection);
			var mf = new Microflow(Container, "");
			foreach (MicroFlowObject obj in selection)
			{
				// Objects are added without undo and still belong to this flow; the result is a
				// replicated copy, so the temporary flow is never returned.
				mf.ObjectCollection.UnsafeAdd(obj);
			}
			mf.flows.AddRange(flowsInSelection);

			return Replicator.MakeCopy(mf, mf.Container, typeof (FolderBase));
		}

		internal IEnumerable<Flow> GetFlowsInSelection(IEnumerable<MicroFlowObject> selection)
		{
			var plainSelection = new List<MicroFlowObject>();
			foreach (MicroFlowObject obj in selection)
			{
				plainSelection.Add(obj);
				var loop = obj as LoopedActivity;
				if (loop != null)
				{
					// Objects inside selected loops count as selected, so flows inside a loop are
					// kept too.
					var loopContents = loop.ObjectCollection.GetAllMicroFlowObjects(true);
					plainSelection.AddRange(loopContents);
				}
			}

			var res = new List<Flow>();
			foreach (Flow flow in Flows)
			{
				// Only flows with both ends in the selection are kept; flows leading out of the
				// selection are dropped.
				if (plainSelection.Contains(flow.Origin) && plainSelection.Contains(flow.Destination))
				{
					res.Add(flow);
				}
			}
			return res;
		}

		public ICopyable GetCopy()
		{
			return Replicator.MakeCopy(this, Container, typeof(FolderBase));
		}

		public void Delete()
		{
		}

		public void Clear()
		{
			UndoManager.Do(this, "clear microflow", () =>
			{
				// Flows are cleared first, so none is left pointing at an object that was just
				// removed.
				flows.Clear();
				objectCollection.Clear();
			});
		}

		public bool CanBeDeleted()
		{
			// A flow can never be deleted as an element; Delete does nothing to match.
			return false;
		}

		public virtual Image Image
		{
			// Falls back to the shared flow icon when no image has been set.
			get { return image ?? microflowIcon; }
			set { image = value; }
		}
	}
}
