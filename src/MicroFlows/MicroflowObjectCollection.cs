/*
 * Holds the ordered objects placed on a microflow or loop canvas and changes them through the undo
 * manager, so each add, move or delete becomes one undoable step. A loop owns a nested collection
 * of this same type, and finding, listing, drawing, visiting and dropping all recurse into those
 * nested collections. List order is also drawing order, which is why moving an object to the front
 * removes it and adds it again. Drag and drop goes through Accepts and then Drop, which renames
 * variables before adding the object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows.Actions;
using Zenranix.Modeler.MicroFlows.Actions.Calls.MicroflowCallActions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows
{
	[ModelClass("Microflows", "MicroflowObjectCollection")]
	public class MicroFlowObjectCollection :
		DocumentObject<IMicroflowOrLoop>,
		IDragDropTarget
	{
		/// <summary>
		/// The list is created with this collection as its owner; storage reads it through
		/// DbObjects, and callers get only the read-only view from Objects.
		/// </summary>
		private readonly UndoAwareList<MicroFlowObject> objects;

		public MicroFlowObjectCollection(IMicroflowOrLoop container)
			: base(container)
		{
			objects = new UndoAwareList<MicroFlowObject>(this);
		}

		[ModelProperty("Objects", RetentionType.SelfContained, Mergeable = true)]
		protected UndoAwareList<MicroFlowObject> DbObjects {
			get { return objects; }
		}

		public ReadOnlyList<MicroFlowObject> Objects {
			get { return objects.ReadOnly(); }
		}

		public MicroflowBase GetMicroflow() {
			return Container.GetMicroflow();
		}

		/// <summary>
		/// The origin is read before the undo step starts, and all the work happens in that single
		/// step, so one undo removes both the object and its flow.
		/// </summary>
		internal void AddObjectAndFlow(MicroFlowObject flowObj, Flow flow, Point location) {
			MicroFlowObject origin = flow.Origin;
			UndoManager.Do(this, "add " + flow.Type(true) + " and " + flowObj.Type(true), () => {
				Rectangle rect = Util.GetRectangle(location, flowObj.DefaultSize);
				AddMicroFlowObject(flowObj, rect);
				// The destination connection index comes from where the origin connects and where
				// the new object's rectangle lies, so it must be computed after the rectangle is
				// built from location and DefaultSize.
				flow.SetDestination(flowObj, MicroFlowObject.ComputeConnectionIndex(origin, flow.OriginConnectionIndex,
				                                        flowObj, rect));
				flow.ResetBezierVectors(true, true);
				GetMicroflow().AddFlow(flow);
				// Case values are only fixed for sequence flows, after the flow has been added to
				// the microflow.
				if (flow is SequenceFlow)
					((SequenceFlow)flow).FixCaseValues();
			});
		}

		/// <summary>
		/// The rectangle is reduced to its middle point, so only its centre decides where the
		/// object is placed.
		/// </summary>
		public void AddMicroFlowObject(MicroFlowObject flowObj, Rectangle rect) {
			UndoManager.Do(GetDocument(), "add " + flowObj.Type(true), () => {
				flowObj.Container = this;
				flowObj.SetMiddlePoint(Util.GetMiddlePoint(rect));
				objects.Add(flowObj);
			});
		}

		public void AddMicroFlowObject(MicroFlowObject flowObj, Point location) {
			UndoManager.Do(GetDocument(), "add " + flowObj.Type(true), () => {
				flowObj.Container = this;
				flowObj.SetMiddlePoint(location);
				objects.Add(flowObj);
			});
		}

		public void AddMicroFlowObject(MicroFlowObject flowObj) {
			UndoManager.Do(GetDocument(), "add " + flowObj.Type(true), () => {
				flowObj.Container = this;
				objects.Add(flowObj);
			});
		}

		/// <summary>
		/// Adds straight to the list, with no undo step and without setting Container.
		/// </summary>
		internal void UnsafeAdd(MicroFlowObject flowObj) {
			objects.Add(flowObj);
		}

		/// <summary>
		/// Removing and re-adding puts the object last in the list, and Draw walks the list in
		/// order, so it is painted above all the others.
		/// </summary>
		void MoveToFront(MicroFlowObject flowObj, Point middlePoint) {
			UndoManager.Do(GetDocument(), "move " + flowObj.Type(true), () => {
				objects.Remove(flowObj);
				flowObj.SetMiddlePoint(middlePoint);
				objects.Add(flowObj);
			});
		}
		
		internal void MoveToFront(MicroFlowObject obj, Rectangle rect) {
			MoveToFront(obj, Util.GetMiddlePoint(rect));
		}

		internal void RemoveMicroFlowObject(MicroFlowObject flowObj) {
			UndoManager.Do(this, "delete " + flowObj.TypeAndName(true, true), () => objects.Remove(flowObj));
		}

		/// <summary>
		/// Every flow touching the object is removed from its own container first, inside the same
		/// undo step, so an undo restores the object and its flows together.
		/// </summary>
		internal void RemoveIncludingFlows(MicroFlowObject flowObj) {
			UndoManager.Do(this,"delete " + flowObj.TypeAndName(true, true), () => {
				
				foreach (var flow in flowObj.GetInvolvingFlows())
					flow.Container.RemoveFlow(flow);
				
				objects.Remove(flowObj);
			});
		}

		/// <summary>
		/// Returns the collection of the deepest loop under the point, taking the first matching
		/// loop in list order at each level. The dragged object is skipped, so a loop being dragged
		/// is never chosen as its own target. Example: a point inside loop B nested in loop A gives
		/// B's collection, and a point on no loop gives this collection.
		/// </summary>
		internal MicroFlowObjectCollection FindCollectionAt(Point location, MicroFlowObject dragObj) {
			foreach (MicroFlowObject flowObj in Objects) {
				if (flowObj is LoopedActivity && flowObj != dragObj && flowObj.Contains(location))
					return (flowObj as LoopedActivity).ObjectCollection.FindCollectionAt(location, dragObj);
			}
			return this;
		}

		public List<MicroFlowObject> GetAllMicroFlowObjects(bool includeContainers)
		{
			List<MicroFlowObject> result = new List<MicroFlowObject>();
			GetAllMicroFlowObjects(result, includeContainers);
			return result;
		}

		/// <summary>
		/// Depth first: a loop is added before its contents only when includeContainers is true,
		/// but its contents are always added.
		/// </summary>
		void GetAllMicroFlowObjects(List<MicroFlowObject> result, bool includeContainers) {
			foreach (MicroFlowObject flowObj in Objects) {
				if (flowObj is LoopedActivity) {
					if (includeContainers)
						result.Add(flowObj);
					(flowObj as LoopedActivity).ObjectCollection.GetAllMicroFlowObjects(result, includeContainers);
				}
				else {
					result.Add(flowObj);
				}
			}
		}

		public List<MicroFlowObject> GetObjectInsideRectangle(Rectangle rect) {
			List<MicroFlowObject> result = new List<MicroFlowObject>();
			GetObjectInsideRectangle(result, rect);
			return result;
		}

		void GetObjectInsideRectangle(List<MicroFlowObject> result, Rectangle rect) {
			foreach (MicroFlowObject flowObj in Objects) {
				// An object lying wholly inside the rectangle is added as a whole. A loop's
				// children are only searched on their own when the loop itself does not fit
				// inside.
				if (rect.Contains(flowObj.GetRectangle()))
					result.Add(flowObj);
				else if (flowObj is LoopedActivity)
					((LoopedActivity)flowObj).ObjectCollection.GetObjectInsideRectangle(result, rect);
			}
		}

		internal void Draw(Graphics g) {
			Draw(g, null, null, Size.Empty);
		}

		internal void Draw(Graphics g, List<MicroFlowObject> excludedObjects) {
			Draw(g, excludedObjects, null, Size.Empty);
		}

		internal void Draw(Graphics g, List<MicroFlowObject> excludedObjects, object selection, Size offset) {
			// Each object gets its own black pen, which is disposed after that iteration even when
			// the object is excluded. Loops also receive the exclusion list and the selection for
			// their nested objects.
			foreach (MicroFlowObject flowObj in Objects) {
				Pen p = new Pen(Brushes.Black);
				if (excludedObjects == null || !excludedObjects.Contains(flowObj)) {
					if (flowObj is LoopedActivity) {
						(flowObj as LoopedActivity).DragDraw(g, offset, excludedObjects, selection as MicroFlowObject, p);
					}
					else {
						flowObj.DragDraw(g, offset, p);
					}
				}
				p.Dispose();
			}
		}

		/// <summary>
		/// Visits in pre-order: code runs on an object, then on its loop contents, then on the
		/// objects of any microflow it calls. Called microflows are only stepped into when
		/// stepIntoCallCode is not null.
		/// </summary>
		internal void ForeachObjectDo([CanBeNull] Action<Microflow> stepIntoCallCode, Action<MicroFlowObject> code, List<MicroflowBase> visitedMicroFlows) {
			foreach (MicroFlowObject flowObj in Objects) {
				code(flowObj);
				
				LoopForEachObjectDo(stepIntoCallCode, code, visitedMicroFlows, flowObj);
				MicroflowCallForEachObjectDo(stepIntoCallCode, code, visitedMicroFlows, flowObj);
			}
		}

		static void LoopForEachObjectDo(Action<Microflow> stepIntoCallCode, Action<MicroFlowObject> code, List<MicroflowBase> visitedMicroFlows, MicroFlowObject obj)
		{
			var loop = obj as LoopedActivity;
			
			if (loop != null)
				loop.ObjectCollection.ForeachObjectDo(stepIntoCallCode, code, visitedMicroFlows);
		}

		static void MicroflowCallForEachObjectDo(Action<Microflow> stepIntoCallCode, Action<MicroFlowObject> code, List<MicroflowBase> visitedMicroFlows, MicroFlowObject obj)
		{
			var callAction = (obj as ActionActivity).Apply(a => a.Action as MicroFlowCallAction);
			if (callAction == null)
				return;
			if (stepIntoCallCode == null)
				return;

			MicroflowIdentifier microflowId = callAction.MicroFlowCall.MicroflowId;
			// The identifier is resolved relative to the call action, and the result is cast to
			// Microflow.
			Microflow mf = (Microflow)microflowId.Apply(id => id.Resolve(callAction));

			// The visited list is only read here, and a microflow already in it is not walked
			// again. stepIntoCallCode still runs for any resolved microflow.
			if (mf != null && !visitedMicroFlows.Contains(mf))
				mf.ForeachObjectDo(stepIntoCallCode, code, visitedMicroFlows);

			if (mf != null)
				stepIntoCallCode(mf);
		}

		public Result Accepts(object obj) {
			return Result.Conditional(obj is MicroFlowObject, "Only microflow objects are allowed here.");
		}

		/// <summary>
		/// Drop casts without checking, so it expects Accepts to have passed. Any object other than
		/// a MicroFlowObject makes the cast throw InvalidCastException.
		/// </summary>
		public void Drop(object obj, Point location) {
			MicroFlowObject flowObj = (MicroFlowObject)obj;
			
			// make sure the variable definitions are unique to this scope
			UndoManager.JustDo(flowObj, delegate {
               flowObj.Container = this;
               
               List<VariableDefinition> variables = new List<VariableDefinition>();
				// For a dropped loop, the definitions collected include those of every nested
				// object and nested loop, not only the loop's own.
				VariableDefinition varObj = flowObj.GetVariableDefinition();
				if (varObj != null) variables.Add(varObj);
				if (flowObj is LoopedActivity) {
					foreach (MicroFlowObject obj2 in ((LoopedActivity)flowObj).ObjectCollection.GetAllMicroFlowObjects(true)) {
						varObj = obj2.GetVariableDefinition();
						if (varObj != null) variables.Add(varObj);
					}
				}
				
				foreach (var variableDefinition in variables)
					variableDefinition.Name = GetMicroflow().GetUniqueVariableName(variableDefinition.Name, false);
			});

			// The object is placed using its current Size, not DefaultSize as in AddObjectAndFlow,
			// and it is centred on the rectangle built from location.
			AddMicroFlowObject(flowObj, Util.GetRectangle(location, flowObj.Size));
		}

		internal void CollectUsages(Usages usages) {
			foreach (MicroFlowObject obj in Objects)
				obj.CollectUsages(usages);
		}

		public void Clear() {
			UndoManager.Do(this, "clear objects", delegate { objects.Clear(); });
		}
	}
}
