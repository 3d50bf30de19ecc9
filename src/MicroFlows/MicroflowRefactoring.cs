/*
 * Works out whether the selected objects of a microflow can be moved into a new microflow, and
 * then moves them. CanBeExtracted must pass first: it requires one shared container, at most one
 * flow entering and one leaving the selection, no incoming annotation flows, and at most one
 * variable that is declared inside the selection and read outside it. Extract creates the new
 * document and fills it through a callback. The objects and their internal flows move there and
 * gain a start event, an end event, a return type and parameters. An undoable step then swaps the
 * selection in the source microflow for a single call action, wired to the outside flows that were
 * saved.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows.Actions.Calls.MicroflowCallActions;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows
{
    class MicroflowRefactoring
    {
        /// <summary>
        /// Captured once in the constructor, so every later step works on the same list even after
        /// the objects are moved or deleted. Several steps index or call First() on it, so it must
        /// not be empty.
        /// </summary>
        private readonly List<MicroFlowObject> selectedObjects;
        /// <summary>
        /// Source microflow the selection comes from; variable lookups, the reconnected flows and
        /// the final postprocessing all run against it.
        /// </summary>
        private readonly MicroflowBase microflow;

        internal MicroflowRefactoring(Selection selection, MicroflowBase microflow)
        {
            this.selectedObjects = selection.GetAll<MicroFlowObject>();            
            this.microflow = microflow;
        }

        internal bool CanBeExtracted(out string reason)
        {
            // A flow counts as migrated when it crosses the selection border. Selecting A and B
            // with X→A, A→B and B→Y gives one incoming and one outgoing flow, which passes; an
            // extra Z→B makes two incoming flows and fails.
            var countToMigratedIncomingSeqFlows = 0;
            var countIncomingAnnotations = 0;
            var countToMigratedOutgoingSeqFlows = 0;
            MicroFlowObjectCollection owner = null;

            foreach (var obj in selectedObjects)
            {
                if (obj is StartEvent || obj is EndEvent || obj is ErrorEvent || obj is BreakEvent || obj is ContinueEvent)
                {
                    reason = "events cannot be extracted.";
                    return false;
                }
                else if (obj is MicroflowParameter)
                {
                    reason = "parameters cannot be extracted.";
                    return false;
                }

                // The first object's container becomes the required one, so mixing an object
                // inside a loop with one outside it is rejected.
                if (owner == null)
                    owner = obj.Container;
                else if (obj.Container != owner)
                {
                    reason = "all objects must be at the same level.";
                    return false;
                }
                
                // These sequences can also hold a made-up loop flow (see
                // GetIncomingPartialSequenceFlows), so inside a loop an object without incoming
                // flows also adds to this count.
                foreach (var seqFlow in GetIncomingPartialSequenceFlows(obj))
                {
                    if (selectedObjects.Contains(seqFlow.Origin) == false)
                        countToMigratedIncomingSeqFlows++;
                }

                // Every annotation flow that arrives at a selected object is counted, whatever its
                // origin.
                countIncomingAnnotations += obj.GetIncomingFlows().OfType<AnnotationFlow>().Count();

                foreach (var seqFlow in GetOutgoingPartialSequenceFlows(obj))
                {
                    if (selectedObjects.Contains(seqFlow.Destination) == false)
                        countToMigratedOutgoingSeqFlows++;
                }
            }

            if (countToMigratedIncomingSeqFlows > 1)
            {
                reason = "a maximum of one incoming sequence flow is expected.";
                return false;
            }

            if (countToMigratedOutgoingSeqFlows > 1)
            {
                reason = "a maximum of one outgoing sequence flow is expected.";
                return false;
            }

            if (countIncomingAnnotations > 0)
            {
                reason = "associated annotations must be selected also or the association flow(s) must be removed.";
                return false;
            }
            
            // Only one variable can become the new microflow's return value, so two or more such
            // variables block extraction; their names are listed in the reason.
            var usedVariables = FindReturnVariables();
            if (usedVariables.Count > 1)
            {
                string usedVariablesString = usedVariables.ConvertAll(v => "'" + v.Name + "'").CommasAnd(" and ");
                reason = "more than one variable is used outside the selection (namely " + usedVariablesString + ") and only one can be returned by the extracted microflow.";
                return false;
            }
            
            reason = "";
            return true;
        }

        /// <summary>
        /// Takes each selected action activity that declares a variable and searches the whole
        /// microflow for objects that read that name. If any reader is not contained in a selected
        /// object, the variable is returned once per name, with the declaring activity as its
        /// source.
        /// </summary>
        private List<Variable> FindReturnVariables()
        {
            var foundVariables = new List<Variable>();

            // lookup declaring microflow action activities and look if the variable is used outside our selection
            foreach (var obj in selectedObjects)
            {
                var actionActivity = obj as ActionActivity;
                if (actionActivity != null)
                {
                    var variable = VariableSourceUtil.GetVariableDefinition(actionActivity);
                    if (variable != null)
                    {
                        var usages = FindVariableUsages(variable.Name);
                        foreach (var usageObj in usages)
                        {
                            // Contains is used rather than list membership, so a reader nested
                            // inside a selected loop still counts as inside the selection.
                            var usageOutsideOfSelection = !selectedObjects.Any(selectedObj => selectedObj.Contains(usageObj));
                            if (usageOutsideOfSelection)
                            {
                                if (foundVariables.Find(v => v.Name == variable.Name) == null)
                                    foundVariables.Add(new Variable(obj, variable.Name, variable.DataType, true));
                            }
                        }
                    }
                }
            }

            return foundVariables;
        }

        private List<MicroFlowObject> FindVariableUsages(string variableName)
        {
            var usages = new List<MicroFlowObject>();
            // Objects that do not implement IUseVariableBase take the fallback value false and are
            // never reported as usages.
            foreach (var obj in microflow.GetAllMicroFlowObjects(true))
            {
                var used = (obj as IUseVariableBase).Apply<IUseVariableBase, bool>(vb => UseVariablesUtil.GetUsedVariables(vb).Contains(variableName), false);
                if (used)
                    usages.Add(obj);
            }

            return usages;
        }

        private List<Variable> FindInputVariables()
        {
            var foundVariables = new List<Variable>();
            FindInputVariables(foundVariables, selectedObjects);
            return foundVariables;
        }

        /// <summary>
        /// Recurses into loops so that variables read by nested objects are found too. A variable
        /// is added only when the microflow can resolve it, it has a source, it is not already
        /// listed, and its source is not one of the selected objects. These variables become the
        /// new microflow's parameters.
        /// </summary>
        private void FindInputVariables(IList<Variable> foundVariables, IEnumerable<MicroFlowObject> objects)
        {
            foreach (var obj in objects)
            {
                if (obj is LoopedActivity)
                    FindInputVariables(foundVariables, ((LoopedActivity) obj).Objects);

                var vb = obj as IUseVariableBase;
                if (vb != null)
                {
                    var usedVariables = UseVariablesUtil.GetUsedVariables(vb);
                    foreach (var usedVariable in usedVariables)
                    {
                        var variable = microflow.FindVariable(usedVariable);
                        if (variable != null && !foundVariables.Contains(variable) && variable.Source != null && !selectedObjects.Contains(variable.Source))
                        {
                            foundVariables.Add(variable);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a rectangle from each object's middle point and size, then combines them into one
        /// rectangle. That rectangle places the call activity and the parameters.
        /// </summary>
        private Rectangle GetSelectionBounds()
        {
            var rects = new List<Rectangle>();
            foreach (var obj in selectedObjects)
            {
                rects.Add(obj.RelativeMiddlePoint.GetRectangle(obj.Size));
            }
            return DrawUtil.CalculateDimensions(rects);
        }

        internal void Extract()
        {
            // Init a new microflow
            microflow.Container.CreateAndSaveDocument<Microflow>(null, InitTargetMicroflow);
            // Postprocessed again now that the new microflow is in the module, so the call gives its variable to the scopes.
            Projects.Postprocessor.Postprocess(microflow);
        }

        /// <summary>
        /// Builds the content in a scratch microflow that takes the target's container, name and
        /// ID. Return and input variables and the bounds are computed before any object moves,
        /// because they read the selection's current flows and surroundings.
        /// </summary>
        private void FillMicroflow(Microflow targetMicroflow)
        {
            var result = new Microflow(targetMicroflow.Container, targetMicroflow.Name);
            result.Clear();
            result.ID = targetMicroflow.ID;

            var returnVariable = FindReturnVariable();
            var inputVariables = FindInputVariables();
            var selectionBounds = GetSelectionBounds();
            
            // Fill it with selected stuff
            var seqFlows = microflow.GetFlowsInSelection(selectedObjects);
            foreach (var obj in selectedObjects)
            {
                // UnsafeAdd moves the existing objects and flows themselves rather than copies.
                result.ObjectCollection.UnsafeAdd(obj);
            }
            foreach (var seqFlow in seqFlows)
            {
                result.UnsafeAddFlow(seqFlow);
            }
            
            // Add start and end event
            CreateStartEvent(result);
            CreateEndEvent(result, returnVariable);

            // Replicate to super microflow target
            Replicator.CopyTo(result, targetMicroflow);

            // Set return type
            targetMicroflow.ReturnType = returnVariable == null ? DataType.Void : returnVariable.DataType;
            
            // Add inputParameters
            AddParameters(inputVariables, targetMicroflow, selectionBounds);
            // Postprocessed as a duplicated or imported document is, so its objects get their scopes.
            Projects.Postprocessor.Postprocess(targetMicroflow);
            
            //Replace selection with call to new microflow
            UndoManager.Do(microflow, "extract submicroflow", () => ReplaceSelectionWithMicroflowCall(returnVariable, inputVariables, selectionBounds, targetMicroflow.Identifier));
        }

        /// <summary>
        /// The assignment inside the Point constructor returns the decreased value, so parameters
        /// stack upward above the selection. With Top = 300, the first parameter sits at y 220 and
        /// the second at 140.
        /// </summary>
        private static void AddParameters(IEnumerable<Variable> inputVariables, Microflow result, Rectangle selectionBounds)
        {
            var x = selectionBounds.X;
            var y = selectionBounds.Top;
            foreach (var v in inputVariables)
            {
                result.ObjectCollection.AddMicroFlowObject(new MicroflowParameter(result.ObjectCollection, new Point(x, y -= 80), v.Name, v.DataType));
            }
        }

        /// <summary>
        /// The call activity is centred on the old selection bounds. The outside flows are looked
        /// up through the selected objects, so this has to happen before they are deleted. New
        /// flows then keep the old connection indices and case values, with the call activity as
        /// the new end point.
        /// </summary>
        private void ReplaceSelectionWithMicroflowCall(Variable returnVariable, IEnumerable<Variable> inputVariables, Rectangle selectionBounds, MicroflowIdentifier targetId)
        {
            var middlePoint = selectionBounds.GetMiddlePoint();

            var oldCollection = selectedObjects[0].Container;
            var microflowCallActivity = new ActionActivity(oldCollection, middlePoint, "Sub microflow");

            var incomingSeqFlow = GetIncomingFlow();
            var outgoingSeqFlow = GetOutgoingFlow();

            SetAction(returnVariable, inputVariables, targetId, microflowCallActivity);

            selectedObjects.ForEach(obj => obj.Delete(false));
            oldCollection.AddMicroFlowObject(microflowCallActivity);

            if (incomingSeqFlow != null)
            {
                //Re-connect the microflow to a subflow
                microflow.AddFlow(new SequenceFlow(microflow, incomingSeqFlow.Origin, incomingSeqFlow.OriginConnectionIndex, microflowCallActivity, incomingSeqFlow.DestinationConnectionIndex)
                                      {
                                          CaseValue = incomingSeqFlow.CaseValue
                                      });
            }

            if (outgoingSeqFlow != null)
            {
                microflow.AddFlow(new SequenceFlow(microflow, microflowCallActivity, outgoingSeqFlow.OriginConnectionIndex, outgoingSeqFlow.Destination, outgoingSeqFlow.DestinationConnectionIndex)
                                    {
                                        CaseValue = outgoingSeqFlow.CaseValue
                                    });
            }
        }

        /// <summary>
        /// Leaves the result variable name empty when nothing is returned. Each input variable maps
        /// to the target parameter of the same name with the expression "$name", matching how
        /// AddParameters names the parameters.
        /// </summary>
        private static void SetAction(Variable returnVariable, IEnumerable<Variable> inputVariables, MicroflowIdentifier targetId, ActionActivity microflowCallActivity)
        {
            var microFlowCallAction = new MicroFlowCallAction(microflowCallActivity);
            microFlowCallAction.MicroFlowCall = new MicroflowCall(microFlowCallAction);
            microFlowCallAction.MicroFlowCall.MicroflowId = targetId;
            microFlowCallAction.VariableName = returnVariable == null ? "" : returnVariable.Name;

            foreach (var variable in inputVariables)
            {
                microFlowCallAction.MicroFlowCall.AddParameterMapping(new MicroflowCallParameterMapping(microFlowCallAction.MicroFlowCall, new MicroflowParameterIdentifier(targetId, variable.Name), MicroFlowExpression.FromString("$" + variable.Name)));
            }

            microflowCallActivity.Action = microFlowCallAction;
        }

        private SequenceFlow GetOutgoingFlow()
        {
            var flow = GetPartialOutgoingFlow();
            
            // A flow without a Container is not used for reconnecting; the made-up loop flows are
            // built with a null microflow argument.
            if (flow != null && flow.Container == null)
                flow = null;

            return flow;
        }

        private SequenceFlow GetIncomingFlow()
        {
            var flow = GetPartialIncomingFlow();
            
            if (flow != null && flow.Container == null)
                flow = null;

            return flow;
        }

        private Variable FindReturnVariable()
        {
            var returnVariables = FindReturnVariables();
            var returnVariable = returnVariables.Count == 0 ? null : returnVariables[0];
            return returnVariable;
        }

        /// <summary>
        /// Callback for CreateAndSaveDocument; it always reports success once the target has been
        /// filled.
        /// </summary>
        private bool InitTargetMicroflow(Microflow targetMicroflow)
        {
            FillMicroflow(targetMicroflow);
            return true;
        }

        /// <summary>
        /// Lazily yields the incoming flows that start outside the selection. If the selection sits
        /// in a loop and obj has no incoming flows at all, it also yields a made-up flow from a new
        /// start event at the loop's left middle. In a 400×200 loop that start event sits at (0,
        /// 100). Each enumeration builds new event objects.
        /// </summary>
        private IEnumerable<SequenceFlow> GetIncomingPartialSequenceFlows(MicroFlowObject obj)
        {
            var incomingSeqFlows = obj.GetIncomingSequenceFlows();
            foreach (var seqFlow in incomingSeqFlows.Where(seqFlow => selectedObjects.Contains(seqFlow.Origin) == false))
            {
                yield return seqFlow;
            }

            var containerMicroDocument = selectedObjects.First().Container.Container;
            var curLoop = containerMicroDocument as LoopedActivity;
            if (curLoop != null && incomingSeqFlows.Count == 0)
            {
                Point p = new Point(0, curLoop.Size.Height / 2);
                yield return new SequenceFlow(null, new StartEvent(curLoop.ObjectCollection, p), 1, obj, 3);
            }
        }

        /// <summary>
        /// Mirror of the incoming case. The made-up end event sits at the loop's right middle, so a
        /// 400×200 loop places it at (400, 100).
        /// </summary>
        private IEnumerable<SequenceFlow> GetOutgoingPartialSequenceFlows(MicroFlowObject obj)
        {
            var OutgoingSeqFlows = obj.GetOutgoingSequenceFlows();
            foreach (var seqFlow in OutgoingSeqFlows.Where(seqFlow => selectedObjects.Contains(seqFlow.Destination) == false))
            {
                yield return seqFlow;
            }

            var containerMicroDocument = selectedObjects.First().Container.Container;
            var curLoop = containerMicroDocument as LoopedActivity;
            if (curLoop != null && OutgoingSeqFlows.Count == 0)
            {
                Point p = new Point(curLoop.Size.Width, curLoop.Size.Height/2);
                yield return new SequenceFlow(null, obj, 1, new EndEvent(curLoop.ObjectCollection, p), 3);
            }
        }

        private SequenceFlow GetPartialIncomingFlow()
        {
            // Takes the first border-crossing flow over all selected objects. CanBeExtracted
            // allows at most one, so normally that is the only one.
            return selectedObjects.SelectMany(GetIncomingPartialSequenceFlows).FirstOrDefault();
        }

        private SequenceFlow GetPartialOutgoingFlow()
        {
            return selectedObjects.SelectMany(GetOutgoingPartialSequenceFlows).FirstOrDefault();
        }

        /// <summary>
        /// When nothing enters the selection, no start event is added. Otherwise the start event
        /// takes the outside origin's position and connects to the same selected object with the
        /// original connection indices.
        /// </summary>
        private void CreateStartEvent(MicroflowBase microflow)
        {
            var partialFlow = GetPartialIncomingFlow();

            if (partialFlow == null)
                return;
            
            var originalDestination = partialFlow.Destination;
            
            var startEventActivity = new StartEvent(microflow.ObjectCollection, partialFlow.Origin.RelativeMiddlePoint);
            microflow.ObjectCollection.AddMicroFlowObject(startEventActivity);
            microflow.AddFlow(new SequenceFlow(microflow, startEventActivity, partialFlow.OriginConnectionIndex, originalDestination, partialFlow.DestinationConnectionIndex));
        }

        /// <summary>
        /// The end event takes the outside destination's position and returns "$name" of the return
        /// variable, or an empty expression when there is none. Without an outgoing border flow, no
        /// end event is created.
        /// </summary>
        private void CreateEndEvent(MicroflowBase targetMicroflow, Variable returnVariable)
        {
            var partialFlow = GetPartialOutgoingFlow();

            if (partialFlow != null)
            {
                var originalOrigin = partialFlow.Origin;
                var endEventActivity = new EndEvent(targetMicroflow.ObjectCollection, partialFlow.Destination.RelativeMiddlePoint);
                endEventActivity.ReturnValue = MicroFlowExpression.FromString(returnVariable == null ? "" : "$" + returnVariable.Name);
                targetMicroflow.ObjectCollection.AddMicroFlowObject(endEventActivity);
                targetMicroflow.AddFlow(new SequenceFlow(targetMicroflow, originalOrigin, partialFlow.OriginConnectionIndex, endEventActivity, partialFlow.DestinationConnectionIndex));
            }
        }
    }
}
