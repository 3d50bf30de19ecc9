/*
 * Works out which variables are in scope at each object of a microflow, and which sequence flows
 * join error handling with normal flow. A depth-first walk from objects without incoming flows
 * builds a forward graph that leaves out flows closing a loop. A second pass pushes scope lists
 * along that graph. It holds each object back until every recorded predecessor has delivered a
 * scope, and intersects the scopes by name. Along the way it sets error flags on per-flow records,
 * which decide each flow's conflict at the end.
 */
using System.Collections.Generic;
using System.Linq;

namespace Zenranix.Modeler.MicroFlows
{
    internal class ScopeAlgorithm
    {
        private readonly MicroflowBase microflow;

        /// <summary>
        /// Sequence flows keyed by destination object. Entries are filled lazily through
        /// GetSequenceFlows, so an object gets a possibly empty entry once it is looked up.
        /// </summary>
        private readonly Dictionary<MicroFlowObject, List<SequenceFlow>> incomingFlows;
        private readonly Dictionary<MicroFlowObject, List<SequenceFlow>> outgoingFlows;
        /// <summary>
        /// Error flags per flow for this run, copied onto each flow's FlowConflict at the end of
        /// CalculateScopeVariables.
        /// </summary>
        private readonly Dictionary<SequenceFlow, SequenceFlowInfo> flowInfos;

        internal ScopeAlgorithm(MicroflowBase microflow)
        {
            this.microflow = microflow;
            this.incomingFlows = new Dictionary<MicroFlowObject, List<SequenceFlow>>();
            this.outgoingFlows = new Dictionary<MicroFlowObject, List<SequenceFlow>>();
            this.flowInfos = new Dictionary<SequenceFlow, SequenceFlowInfo>();
        }

        internal void CalculateScopeVariables()
        {
            // Scope variables are rebuilt from scratch, so results of an earlier run are cleared
            // first.
            this.microflow.ForeachObjectDo(stepIntoCallCode: null, 
                code: obj => obj.ScopeVariables.Clear());
            // The order matters: the flow indexes must exist before the graph walk, and the
            // previous and next object links must exist before scopes are propagated.
            CollectSequenceFlows();
            var infos = CollectInformation();
            // Starting scope of the top-level start objects: predefined variables followed by
            // input variables.
            var currentScope = this.microflow.PredefinedVariables.Concat(this.microflow.GetInputVariables()).ToList();
            CalculateScopeVariables(this.microflow.ObjectCollection, infos, currentScope);
            // Conflicts are only final after every object is processed, because error destinations
            // are propagated backwards as the recursion unwinds.
            foreach (var flowInfo in flowInfos)
            {   
                flowInfo.Key.FlowConflict = flowInfo.Value.FlowConflict;
            }
        }

        private void CollectSequenceFlows()
        {
            foreach (SequenceFlow flow in this.microflow.Flows.OfType<SequenceFlow>())
            {
                flow.FlowConflict = FlowConflict.None;
                flowInfos[flow] = new SequenceFlowInfo();
                GetSequenceFlows(incomingFlows, flow.Destination).Add(flow);
                GetSequenceFlows(outgoingFlows, flow.Origin).Add(flow);
            }
        }

        private List<SequenceFlow> GetSequenceFlows(Dictionary<MicroFlowObject, List<SequenceFlow>> dict, MicroFlowObject obj)
        {
            // Creates an empty list on first lookup, so callers can test Count or iterate without
            // checking for a missing key.
            if (!dict.ContainsKey(obj))
            {
                dict.Add(obj, new List<SequenceFlow>());
            }
            return dict[obj];
        }

        private Dictionary<MicroFlowObject, ObjectScopeInfo> CollectInformation()
        {
            var infos = new Dictionary<MicroFlowObject, ObjectScopeInfo>();
            // Every object gets a White entry up front, so lookups by flow destination during the
            // walk find an entry.
            foreach (MicroFlowObject obj in this.microflow.GetAllMicroFlowObjects(true))
            {
                infos.Add(obj, new ObjectScopeInfo());
            }
            CollectInformation(this.microflow.ObjectCollection, infos);
            return infos;
        }

        private void CollectInformation(MicroFlowObjectCollection collection, Dictionary<MicroFlowObject, ObjectScopeInfo> infos)
        {
            foreach (MicroFlowObject obj in collection.Objects)
            {
                // Objects without incoming flows are the roots of the walk; inside a loop body
                // these are the body's starting objects.
                if (GetSequenceFlows(incomingFlows, obj).Count == 0)
                {
                    CollectInformation(obj, infos);
                }
            }
        }

        private void CollectInformation(MicroFlowObject obj, Dictionary<MicroFlowObject, ObjectScopeInfo> infos)
        {
            ObjectScopeInfo info = infos[obj];
            // Gray marks objects on the current walk path, so a flow into a Gray object returns to
            // an ancestor and closes a loop.
            info.Color = DfsColor.Gray;
            foreach (SequenceFlow nextFlow in GetSequenceFlows(outgoingFlows, obj))
            {
                ObjectScopeInfo nextInfo = infos[nextFlow.Destination];
                //Gray objects form loops, do not follow back links
                if (nextInfo.Color != DfsColor.Gray)
                {
                    // Only forward flows are recorded, one entry per flow, so
                    // PreviousObjects.Count matches the number of scopes the object will later
                    // receive. Counting a loop-closing flow would make the object wait for a scope
                    // that never arrives.
                    infos[obj].NextObjects.Add(new NextObject(nextFlow.Destination, nextFlow.IsErrorHandler()));
                    infos[nextFlow.Destination].PreviousObjects.Add(obj);
                    if (nextInfo.Color == DfsColor.White)
                    {
                        CollectInformation(nextFlow.Destination, infos);
                    }
                }
            }
            // A loop's body is walked as its own collection, with its own roots, after the loop's
            // successors.
            if (obj is LoopedActivity)
            {
                CollectInformation(((LoopedActivity) obj).ObjectCollection, infos);
            }
            info.Color = DfsColor.Black;
        }

        private void CalculateScopeVariables(MicroFlowObjectCollection collection, Dictionary<MicroFlowObject, ObjectScopeInfo> infos, List<Variable> currentScope)
        {
            foreach (MicroFlowObject obj in collection.Objects)
            {
                if (GetSequenceFlows(incomingFlows, obj).Count == 0)
                {
                    CalculateScopeVariables(obj, infos, currentScope);
                }
            }
        }

        private void CalculateScopeVariables(MicroFlowObject obj, Dictionary<MicroFlowObject, ObjectScopeInfo> infos, IEnumerable<Variable> incomingScope)
        {
            ObjectScopeInfo info = infos[obj];
            // Each arriving flow adds one copy of its scope. For example, an object reached by two
            // forward flows returns on the first call and continues on the second.
            info.Scopes.Add(new List<Variable>(incomingScope));
            //Not all flows have been visited yet (nodes can be visited multiple times due to loops in the flow).
            //Wait with propagating the scope until all flows have been visited.
            if (info.PreviousObjects.Count > info.Scopes.Count)
            {
                return;
            }

            var currentScope = info.DetermineScope();

            // The object's own scope holds what is visible before it runs, so the definition added
            // below is not part of it.
            obj.ScopeVariables.AddRange(currentScope);

            VariableDefinition definition = VariableSourceUtil.GetVariableDefinition(obj);
            // A loop body sees the incoming scope plus the loop variable when the loop has a
            // variable name. The loop variable is not added to the scope of the loop's successors.
            if (obj is LoopedActivity)
            {
                LoopedActivity loopedActivity = (LoopedActivity) obj;
                var loopScopeVariables = new List<Variable>(currentScope);
                if (loopedActivity.VariableName != "")
                {
                    loopScopeVariables.Add(new Variable(loopedActivity, loopedActivity.VariableName, loopedActivity.VariableDataType, true));
                }
                CalculateScopeVariables(loopedActivity.ObjectCollection, infos, loopScopeVariables);
            }
            else if (definition != null)
            {
                currentScope.Add(new Variable(obj, definition.Name, definition.DataType, true));
            }
            
            // A delete action that names a variable removes every scope variable of that name for
            // the successors. This applies to normal and error-handler flows alike, since the copy
            // below is taken afterwards.
            if (obj is ActionActivity && ((ActionActivity) obj).Action is Actions.Object.Delete.DeleteAction)
            {
                var deleteAction = (Actions.Object.Delete.DeleteAction) ((ActionActivity) obj).Action;
                if (deleteAction.DeleteVariableName != "")
                {
                    currentScope.RemoveAll(
                        (Variable variable) => variable.Name == deleteAction.DeleteVariableName);
                }
            }

            // Scope for error-handler flows. When the object fails, its own definition does not
            // exist, so variables with that name are left out.
            List<Variable> listWithoutOwnDefinition = new List<Variable>(currentScope);
            if (definition != null)
            {
                listWithoutOwnDefinition.RemoveAll((Variable scopeVariable) => scopeVariable.Name == definition.Name);
            }

            // Determine if the object is directly connected to an error source
            DetermineErrorDestinations(obj);

            // Determine if the object has an outgoing custom error source
            DetermineErrorSources(obj);

            // Propagate the customError source variable to any outgoing flow
            ForwardPropagateErrorSources(obj);

            foreach (NextObject nextObject in info.NextObjects)
            {
                // ForwardPropagateErrorSources runs before this recursion, so successors see
                // ErrorSource on their incoming flows. BackPropagateErrorDestinations runs after
                // it, once successors have flagged their incoming flows.
                CalculateScopeVariables(nextObject.Object, infos, (nextObject.IsCustomErrorHandler ? listWithoutOwnDefinition : currentScope));
            }

            // Propagate the customError destination variable to any incoming flow
            BackPropagateErrorDestinations(obj);

            // Check flow conflicts
            MarkConflictFlows(obj);
        }

        private void DetermineErrorDestinations(MicroFlowObject obj)
        {
            if (obj is ErrorEvent)
            {
                foreach (var flow in incomingFlows[obj])
                {
                    this.flowInfos[flow].ErrorDestination = true;
                }
            }
        }

        /// <summary>
        /// Only error-handler flows of objects that throw a custom error start an error source.
        /// </summary>
        private void DetermineErrorSources(MicroFlowObject obj)
        {
            if (obj is ICanThrowError && ((ICanThrowError)obj).ThrowsCustomError)
            {
                foreach (SequenceFlow flow in this.outgoingFlows[obj].Where(f => f.IsErrorHandler()))
                {
                    this.flowInfos[flow].ErrorSource = true;
                }
            }
        }

        /// <summary>
        /// If any incoming flow carries an error source, every outgoing flow does too, error
        /// handler or not. The incoming flags are final here because all forward predecessors have
        /// already been processed.
        /// </summary>
        private void ForwardPropagateErrorSources(MicroFlowObject obj)
        {
            if (this.incomingFlows[obj].Any(f => this.flowInfos[f].ErrorSource))
            {
                foreach (var flow in this.outgoingFlows[obj])
                {
                    this.flowInfos[flow].ErrorSource = true;
                }
            }
        }

        /// <summary>
        /// Error-handler outgoing flows are ignored, so a destination reached only through an error
        /// handler is not carried back to this object's incoming flows.
        /// </summary>
        private void BackPropagateErrorDestinations(MicroFlowObject obj)
        {
            if (this.outgoingFlows[obj].Any(f => !f.IsErrorHandler() && this.flowInfos[f].ErrorDestination))
            {
                foreach (var flow in this.incomingFlows[obj])
                {
                    this.flowInfos[flow].ErrorDestination = true;
                }
            }
        }

        /// <summary>
        /// Only flows into an ErrorEvent or ExclusiveMerge can end up with a conflict.
        /// </summary>
        private void MarkConflictFlows(MicroFlowObject obj)
        {
            if (obj is ErrorEvent || obj is ExclusiveMerge)
            {
                foreach (var flow in this.incomingFlows[obj])
                {
                    this.flowInfos[flow].Mark = true;
                }
            }
        }

        /// <summary>
        /// Working data for one object during one run: walk color, forward graph links and the
        /// scopes delivered so far.
        /// </summary>
        private class ObjectScopeInfo
        {
            private DfsColor color;

            private readonly List<MicroFlowObject> previousObjects;
            private readonly List<NextObject> nextObjects;

            private readonly List<List<Variable>> scopes;

            public ObjectScopeInfo()
            {
                this.color = DfsColor.White;
                this.previousObjects = new List<MicroFlowObject>();
                this.nextObjects = new List<NextObject>();
                this.scopes = new List<List<Variable>>();
            }

            public DfsColor Color
            {
                get { return color; }
                set { color = value; }
            }

            public List<MicroFlowObject> PreviousObjects
            {
                get { return this.previousObjects; }
            }

            public List<NextObject> NextObjects
            {
                get { return this.nextObjects; }
            }

            public List<List<Variable>> Scopes
            {
                get { return this.scopes; }
            }

            /// <summary>
            /// Intersects all delivered scopes by name, in the order of the first scope. Example:
            /// scopes {a: object of X, b: Integer} and {a: object of Y}. b is missing from the
            /// second scope and is dropped. a is kept, typed as the common generalization of X and
            /// Y, or dropped if they have none. With a single scope, that list itself is returned.
            /// </summary>
            public List<Variable> DetermineScope()
            {
                if (this.scopes.Count == 1)
                {
                    return this.scopes[0];
                }
                else
                {
                    List<Variable> intersection = new List<Variable>();
                    foreach (Variable var in this.scopes[0])
                    {
                        Variable newVar = new Variable(var.Source, var.Name, var.DataType, true);
                        for (int i = 1; i < this.scopes.Count; i++)
                        {
                            List<Variable> scope = this.scopes[i];
                            Variable curVar = scope.Find(v => v.Name == var.Name);
                            if (curVar == null)
                            {
                                newVar = null;
                                break;
                            }
                            // Non-object types are not compared, so a name match keeps the first
                            // scope's data type.
                            if (newVar.DataType.IsObject && !newVar.DataType.Equals(curVar.DataType))
                            {
                                var entity = DomainModels.Entity.CommonGeneralization(newVar.DataType.Entity, curVar.DataType.Entity);
                                if (entity != null)
                                {
                                    newVar.DataType = Common.DataType.Object(entity);
                                }
                                else
                                {
                                    newVar = null;
                                    break;
                                }
                            }
                        }

                        if (newVar != null)
                        {
                            intersection.Add(newVar);
                        }
                    }

                    return intersection;
                }
            }
        }

        private class NextObject
        {
            private readonly MicroFlowObject obj;
            private readonly bool isCustomErrorHandler;

            /// <summary>
            /// A wrapper class to be able to keep track of which scope variables are accessible through a certain flow
            /// </summary>
            public NextObject(MicroFlowObject obj, bool isCustomErrorHandler)
            {
                this.obj = obj;
                this.isCustomErrorHandler = isCustomErrorHandler;
            }

            public MicroFlowObject Object
            {
                get { return this.obj; }
            }

            public bool IsCustomErrorHandler
            {
                get { return this.isCustomErrorHandler; }
            }
        }

        /// <summary>
        /// ErrorSource means the flow is reached from a custom error handler; ErrorDestination
        /// means it leads to an error event; Mark means it ends at an error event or exclusive
        /// merge.
        /// </summary>
        private class SequenceFlowInfo
        {
            public bool ErrorDestination { get; set; }
            public bool ErrorSource { get; set; }
            public bool Mark { get; set; }

            /// <summary>
            /// A marked flow leading to an error event without an error source is
            /// NormalFlowToErrorFlow. A marked error-source flow not leading to one is
            /// ErrorFlowToNormalFlow. Both flags or neither gives None.
            /// </summary>
            public FlowConflict FlowConflict
            {
                get
                {
                    var conflict = MicroFlows.FlowConflict.None;
                    if (!this.ErrorSource && this.ErrorDestination && this.Mark)
                    {
                        conflict = FlowConflict.NormalFlowToErrorFlow;
                    }
                    if (this.ErrorSource && !this.ErrorDestination && this.Mark)
                    {
                        conflict = FlowConflict.ErrorFlowToNormalFlow;
                    }
                    return conflict;
                }
            }
        }

        /// <summary>
        /// Walk states: White is unseen, Gray is on the current path and Black is finished.
        /// </summary>
        private enum DfsColor
        {
            White,
            Gray,
            Black,
        }
    }
}
