/*
 * Checks the Properties view of the main window fixture through what its grid shows. Show passes a
 * Selection to SetSelectedObject and reads the private grid's SelectedObject. The asserts go
 * through TypeDescriptor on that object, so they see the descriptors' categories and values as the
 * grid does. A whole document is shown with new Selection(document), and an element inside one
 * through Select. The tests add their documents to the single user module of the open project. The
 * name test turns on the domain model's undo to check how a set is recorded.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MicroFlows.Actions.Logging;
using Zenranix.Modeler.Tests.Main;

namespace Zenranix.Modeler.Tests.DockControls
{
    /// <summary>
    /// The Properties view (PropertiesControl) of the program's main form, showing what an open
    /// editor has selected, as ModelerGui.UpdateDocks gives it; a value typed in the view goes
    /// through the view's property descriptors, as the property grid sets it.
    /// </summary>
    [Collection("Main window")]
    public class PropertiesControlTests : OpenProjectTests
    {
        private readonly Zenranix.Modeler.Projects.Module module;

        public PropertiesControlTests(MainWindow window) : base(window)
        {
            // Single fails unless the window's project has exactly one user module; that module's
            // name, MyFirstModule, appears in the expected texts below.
            module = (Zenranix.Modeler.Projects.Module)MainWindow.Project.UserModules.Single();
        }

        /// <summary>Shows the selection and gives what the view's grid shows.</summary>
        private object Show(Selection selection)
        {
            window.Form.PropertiesControl.SetSelectedObject(selection, true);
            // The grid is a private field, so it is read by reflection; the asserts then inspect
            // the object it shows rather than the model object.
            var grid = (PropertyGrid)typeof(Zenranix.Modeler.DockControls.PropertiesControl)
                .GetField("propertyGrid", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window.Form.PropertiesControl);
            return grid.SelectedObject;
        }

        [Fact]
        public void MicroflowAndRuleShowTheirPropertiesByGroup()
        {
            var microflow = new Microflow(module, "ACT_Order_Create");
            var rule = new Rule(module, "IsValidOrder");
            module.AddDocument(microflow, false, false);
            module.AddDocument(rule, false, false);

            foreach (MicroflowBase document in new MicroflowBase[] { microflow, rule })
            {
                // An open microflow editor with nothing selected has the document as its selection.
                object shown = Show(new Selection(document));
                PropertyDescriptor name = TypeDescriptor.GetProperties(shown)["Name"];
                // Both a microflow and a rule are expected to group Name under Common.
                Assert.Equal("Common", name.Category);
                Assert.Equal(document.Name, name.GetValue(shown));
            }
        }

        [Fact]
        public void ActivityAndDecisionShowTheirFormsFields()
        {
            var microflow = new Microflow(module, "ACT_Order_Check");
            module.AddDocument(microflow, false, false);
            var objects = microflow.ObjectCollection;
            var activity = new ActionActivity(objects, new System.Drawing.Point(100, 100), "Log");
            activity.Action = new LogMessageAction(activity);
            var split = new ExclusiveSplit(objects, new System.Drawing.Point(300, 100));
            objects.AddMicroFlowObject(activity);
            objects.AddMicroFlowObject(split);

            // The fields of their own forms, by group, not the objects' reflected members.
            foreach (MicroFlowObject element in new MicroFlowObject[] { activity, split })
            {
                object shown = Show(Select(element));
                Assert.Equal("Common", TypeDescriptor.GetProperties(shown)["Caption"].Category);
            }
        }

        [Fact]
        public void EntityNameTypedInTheViewIsCheckedAndIsOneUndoStep()
        {
            var domainModel = module.DomainModel;
            var customer = new Entity(domainModel, "Customer");
            domainModel.AddEntity(customer);
            domainModel.AddEntity(new Entity(domainModel, "Order"));
            // Undo is turned on after both entities are added; the asserts below expect the last
            // undo step to be the rename.
            domainModel.UndoManager.Enabled = true;

            object shown = Show(Select(customer));
            PropertyDescriptor name = TypeDescriptor.GetProperties(shown)["Name"];
            using (var user = new User().Answer("Error", "OK"))
            {
                // Order is a name the domain model already has. The error box this raises is
                // answered OK by the User helper, and the entity keeps its name.
                name.SetValue(shown, "Order");
                Assert.Equal("Customer", customer.Name);
                // The view, still on the entity, shows the name the model kept, not the refused one.
                Assert.Equal("Customer", name.GetValue(shown));
                name.SetValue(shown, "Buyer");
                // Only one box appears over both sets, because Buyer is accepted without one.
                Assert.Single(user.Messages);
                Assert.Contains("The name 'Order' is already in use.", user.Messages[0]);
            }
            Assert.Equal("Buyer", customer.Name);
            Assert.Equal("Buyer", name.GetValue(shown));
            Assert.Equal("change property 'Name' of Entity MyFirstModule.Customer", domainModel.UndoManager.UndoDescription);
            // A single Undo brings back Customer, so the accepted set was one step and the refused
            // one left no step.
            domainModel.UndoManager.Undo();
            Assert.Equal("Customer", customer.Name);
        }

        [Fact]
        public void AnObjectWithoutANameIsTitledByItsTypeAndTheDomainModelByItsModule()
        {
            var microflow = new Microflow(module, "ACT_Order_Finish");
            module.AddDocument(microflow, false, false);
            var end = new EndEvent(microflow.ObjectCollection, new System.Drawing.Point(300, 100));
            microflow.ObjectCollection.AddMicroFlowObject(end);
            // The view's heading label is private like the grid and is read the same way.
            var label = (Label)typeof(Zenranix.Modeler.DockControls.PropertiesControl)
                .GetField("lblSelection", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window.Form.PropertiesControl);

            Show(Select(end));
            // An end event has no name, so the heading shows its type.
            Assert.Equal("End event", label.Text);
            window.Form.DocumentationControl.SetObject(end, true);
            Assert.Equal("Documentation for end event", window.Form.DocumentationControl.Parent.Text);
            var shown = Show(new Selection(module.DomainModel));
            Assert.Equal("Domain model 'MyFirstModule'", label.Text);
            // Nor does the grid show the stored object's ID or debugging text.
            Assert.DoesNotContain(TypeDescriptor.GetProperties(shown, new Attribute[] { BrowsableAttribute.Yes }).Cast<PropertyDescriptor>(),
                p => p.Name == "ID" || p.Name == "DebuggerDisplay");
        }

        /// <summary>
        /// Builds a selection that holds obj by calling Set on a Selection made with no document.
        /// It is used for the entity and for objects inside a microflow, while a whole document is
        /// shown with new Selection(document).
        /// </summary>
        private static Selection Select(object obj)
        {
            var selection = new Selection(null);
            selection.Set(obj);
            return selection;
        }
    }
}
