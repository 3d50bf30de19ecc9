/*
 * Builds a Sales module in memory: the entity Customer, whose before-commit event points at
 * BCo_Customer, and a microflow start → Change → end that changes the parameter customer with the
 * commit setting under test. The context menu of the change action is then read and its event
 * submenu compared with the expected list.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MicroFlows.Actions.Object.Change;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Tests.Model;

namespace Zenranix.Modeler.Tests.MicroFlows
{
    /// <summary>
    /// A Change object action on the parameter customer, whose entity Customer has a before-commit
    /// handler BCo_Customer: its context menu's "Go to event microflow" lists the handlers that the
    /// change runs.
    /// </summary>
    public class ChangeActionTests
    {
        /// <summary>
        /// The menu item exists in all three cases, since Single succeeds. Only Yes fills it, and
        /// the entry names the handler qualified by its module; the other two settings leave it
        /// empty.
        /// </summary>
        [Theory]
        [InlineData(CommitEnum.Yes, new[] { "Before commit microflow (Sales.BCo_Customer)" })]
        [InlineData(CommitEnum.YesWithoutEvents, new string[0])]
        [InlineData(CommitEnum.No, new string[0])]
        public void OnlyAChangeThatCommitsWithEventsListsTheCommitHandlers(CommitEnum commit, string[] handlers)
        {
            ModelerCoreFixture.Start();
            var project = new Project();
            var module = new Module(project, "Sales");
            project.AddModule(module, false, false);
            var customer = new Entity(module.DomainModel, "Customer");
            module.DomainModel.AddEntity(customer);
            var handler = new Microflow(module, "BCo_Customer");
            module.AddDocument(handler, false, false);
            // The event refers to the handler by its Identifier, not by the Microflow object.
            customer.AddEvent(new EntityEvent(customer, EventType.Commit, ActionMoment.Before, handler.Identifier));
            var microflow = new Microflow(module, "ACT_Customer_Save");
            module.AddDocument(microflow, false, false);
            var objects = microflow.ObjectCollection;
            // The parameter's name matches ChangeVariableName below, which is how the change
            // action reaches the entity Customer and its events.
            objects.AddMicroFlowObject(new MicroflowParameter(objects, new Point(100, 0), "customer", DataType.Object(customer)));
            var start = new StartEvent(objects, new Point(100, 200));
            var activity = new ActionActivity(objects, new Point(300, 200), "Change");
            var change = new ChangeAction(activity) { ChangeVariableName = "customer", Commit = commit };
            activity.Action = change;
            var end = new EndEvent(objects, new Point(500, 200));
            foreach (var obj in new MicroFlowObject[] { start, activity, end })
                objects.AddMicroFlowObject(obj);
            microflow.AddFlow(new SequenceFlow(microflow, start, 1, activity, 3));
            microflow.AddFlow(new SequenceFlow(microflow, activity, 1, end, 3));
            // Postprocess runs after every object and flow has been added, before the menu is
            // read.
            microflow.Postprocess();

            // The menu is asked for with no owner and at Point.Empty, which are enough to build
            // this item.
            var goTo = change.GetExtraContextMenuItems(null, Point.Empty).OfType<ToolStripMenuItem>().Single(i => i.Text == "Go to event microflow");
            Assert.Equal(handlers, goTo.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
        }
    }
}
