using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MicroFlows.Actions.Logging;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Tests.Main;
using Zenranix.Modeler.Tests.XPathConstraints;

namespace Zenranix.Modeler.Tests.DockControls
{
    /// <summary>
    /// The Properties view (PropertiesControl) of the program's main form, showing what an open
    /// editor has selected, as ModelerGui.UpdateDocks gives it; a value typed in the view goes
    /// through the view's property descriptors, as the property grid sets it.
    /// </summary>
    public class PropertiesControlTests : IClassFixture<ModelerGuiFixture>, IDisposable
    {
        private readonly ModelerGuiFixture gui;
        private readonly string path = Path.GetTempFileName();
        private readonly Zenranix.Modeler.Projects.Module module;

        public PropertiesControlTests(ModelerGuiFixture gui)
        {
            this.gui = gui;
            var project = new Project { FilePath = path };
            module = new Zenranix.Modeler.Projects.Module(project, "Sales");
            project.AddModule(module, false, false);
            gui.Gui.Project = project;
        }

        public void Dispose()
        {
            gui.Gui.Project = null;
            File.Delete(path);
        }

        /// <summary>Shows the selection and gives what the view's grid shows.</summary>
        private object Show(Selection selection)
        {
            gui.MainForm.PropertiesControl.SetSelectedObject(selection, true);
            var grid = (PropertyGrid)typeof(Zenranix.Modeler.DockControls.PropertiesControl)
                .GetField("propertyGrid", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(gui.MainForm.PropertiesControl);
            return grid.SelectedObject;
        }

        /// <summary>Types a value for a property of the selection in the view.</summary>
        private void Type(Selection selection, string property, object value)
        {
            object shown = Show(selection);
            TypeDescriptor.GetProperties(shown)[property].SetValue(shown, value);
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
            Database.Create(path, gui.Gui.Project, null);
            domainModel.UndoManager.Enabled = true;
            var errors = new List<string>();

            using (var closer = new Timer { Interval = 50 })
            {
                closer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Text == "Error").ToList())
                    {
                        errors.Add(string.Join(" ", XPathConstraintTests.AllControls(box).OfType<Label>().Select(l => l.Text)));
                        box.Close();
                    }
                };
                closer.Start();
                Type(Select(customer), "Name", "Order");
                Assert.Equal("Customer", customer.Name);
                Type(Select(customer), "Name", "Buyer");
            }

            Assert.Single(errors);
            Assert.Contains("The name 'Order' is already in use.", errors[0]);
            Assert.Equal("Buyer", customer.Name);
            Assert.Equal("change property 'Name' of Entity Sales.Customer", domainModel.UndoManager.UndoDescription);
            domainModel.UndoManager.Undo();
            Assert.Equal("Customer", customer.Name);
        }

        private static Selection Select(object obj)
        {
            var selection = new Selection(null);
            selection.Set(obj);
            return selection;
        }
    }
}
