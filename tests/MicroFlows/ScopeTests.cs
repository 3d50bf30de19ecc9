/*
 * Builds one microflow in a new project, runs Postprocess once in the constructor, and checks the
 * variables each object then sees. The constructor adds the Sales module with Customer and Order
 * entities and two parameters. It lays out a chain in which a split can bypass the label action, a
 * loop whose body holds one action, and a delete of customer before the end. Every test reads only
 * the ScopeVariables left by that single Postprocess call and changes nothing, so the tests do not
 * depend on each other's order.
 */
using System.Drawing;
using System.Linq;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MicroFlows.Actions.Object.Delete;
using Zenranix.Modeler.MicroFlows.Actions.Variables.CreateVariableActions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Tests.Model;

namespace Zenranix.Modeler.Tests.MicroFlows
{
    /// <summary>
    /// The variables in scope at each object of a microflow, as the microflow's Postprocess
    /// computes them (ScopeAlgorithm) into the objects' ScopeVariables:
    ///
    ///   customer, orders (parameters)
    ///   start -> count = 0 -> split -> label = '' -> merge -> loop over orders (order: inside) -> delete customer -> end
    ///                              \-----------------/
    /// </summary>
    public class ScopeTests
    {
        private readonly Microflow microflow;
        private readonly Entity order;
        private readonly ActionActivity createCount, createLabel, inLoop, deleteCustomer;
        private readonly ExclusiveSplit split;
        private readonly ExclusiveMerge merge;
        private readonly EndEvent end;

        public ScopeTests()
        {
            // The core has to exist before any Project or Module is created; Start returns at once
            // when an earlier test class has already started it.
            ModelerCoreFixture.Start();
            var project = new Project();
            var module = new Module(project, "Sales");
            project.AddModule(module, false, false);
            var customer = new Entity(module.DomainModel, "Customer");
            order = new Entity(module.DomainModel, "Order");
            module.DomainModel.AddEntity(customer);
            module.DomainModel.AddEntity(order);
            microflow = new Microflow(module, "ACT_Process");
            module.AddDocument(microflow, false, false);

            var objects = microflow.ObjectCollection;
            objects.AddMicroFlowObject(new MicroflowParameter(objects, new Point(100, 0), "customer", DataType.Object(customer)));
            objects.AddMicroFlowObject(new MicroflowParameter(objects, new Point(220, 0), "orders", DataType.List(order)));
            var start = Add(new StartEvent(objects, new Point(100, 200)));
            // CreateVariable puts every action at (0, 0); the expected scopes depend only on the
            // flows added below.
            createCount = Add(CreateVariable(objects, "count", DataType.Integer));
            split = Add(new ExclusiveSplit(objects, new Point(400, 200)));
            createLabel = Add(CreateVariable(objects, "label", DataType.String));
            merge = Add(new ExclusiveMerge(objects, new Point(700, 200)));
            var loop = Add(new LoopedActivity(objects, new Point(900, 200)));
            loop.ListVariableName = "orders";
            loop.VariableName = "order";
            inLoop = CreateVariable(loop.ObjectCollection, "inLoop", DataType.Boolean);
            // inLoop is added to the loop's own collection, not the microflow's, which is why Add
            // is not used; that makes it part of the loop body where the iterator is visible.
            loop.ObjectCollection.AddMicroFlowObject(inLoop);
            deleteCustomer = Add(new ActionActivity(objects, new Point(1200, 200), "Delete"));
            // Deleting customer here is what takes it out of scope at end.
            deleteCustomer.Action = new DeleteAction(deleteCustomer) { DeleteVariableName = "customer" };
            end = Add(new EndEvent(objects, new Point(1400, 200)));

            Flow(start, createCount);
            Flow(createCount, split);
            // The split gets two outgoing flows, one through createLabel and one straight to
            // merge, so label is defined on only one of the two paths.
            Flow(split, createLabel);
            Flow(createLabel, merge);
            Flow(split, merge);
            Flow(merge, loop);
            Flow(loop, deleteCustomer);
            Flow(deleteCustomer, end);

            // Scope is computed here once; the tests only read the result.
            microflow.Postprocess();
        }

        private T Add<T>(T obj) where T : MicroFlowObject
        {
            microflow.ObjectCollection.AddMicroFlowObject(obj);
            return obj;
        }

        private static ActionActivity CreateVariable(MicroFlowObjectCollection objects, string name, DataType type)
        {
            var activity = new ActionActivity(objects, new Point(0, 0), "Create");
            activity.Action = new CreateVariableAction(activity) { VariableName = name, VariableDataType = type };
            return activity;
        }

        private void Flow(MicroFlowObject origin, MicroFlowObject destination)
        {
            microflow.AddFlow(new SequenceFlow(microflow, origin, 1, destination, 3));
        }

        /// <summary>
        /// The microflow's own variables in scope; the predefined ones (no source) are everywhere.
        /// </summary>
        private static string[] Names(MicroFlowObject obj)
        {
            // Sorting makes the comparison independent of the order in which scope was built, e.g.
            // split gives count, customer, orders.
            return obj.ScopeVariables.Where(v => v.Source != null).Select(v => v.Name).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void VariablesReachTheObjectsAfterTheirDefinition()
        {
            // createCount sees only the parameters: a variable enters scope after the object that
            // defines it, not at that object.
            Assert.Equal(new[] { "customer", "orders" }, Names(createCount));
            Assert.Equal(new[] { "count", "customer", "orders" }, Names(split));
            Assert.Equal(new[] { "count", "customer", "orders" }, Names(createLabel));
            Assert.Equal(DataType.Integer, split.FindScopeVariable("count").DataType);
            Assert.Same(createCount, split.FindScopeVariable("count").Source);
        }

        [Fact]
        public void WhereFlowsMeetOnlyTheVariablesOfEveryPathRemain()
        {
            // label reaches merge only through createLabel, not through the bypass from split, so
            // it drops out, while count, defined before the split, is on both paths.
            Assert.Equal(new[] { "count", "customer", "orders" }, Names(merge));
        }

        [Fact]
        public void TheIteratorIsInScopeInsideTheLoopOnly()
        {
            Assert.Equal(new[] { "count", "customer", "order", "orders" }, Names(inLoop));
            // order is typed as an Order object because the loop iterates orders, a list of Order.
            Assert.Equal(DataType.Object(order), inLoop.FindScopeVariable("order").DataType);
            // Past the loop, deleteCustomer no longer has order.
            Assert.Equal(new[] { "count", "customer", "orders" }, Names(deleteCustomer));
        }

        [Fact]
        public void DeletedObjectLeavesTheScope()
        {
            // end comes after deleteCustomer, so customer is gone while count and orders remain.
            Assert.Equal(new[] { "count", "orders" }, Names(end));
        }
    }
}
