using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Tests.Main;

namespace Zenranix.Modeler.Tests.DockControls
{
    /// <summary>
    /// A value typed in the Properties view that the model refuses: the view, still showing the same
    /// element, shows what the model holds afterwards.
    /// </summary>
    public class PropertiesRefusedChangeTests : IClassFixture<ModelerGuiFixture>, IDisposable
    {
        private readonly ModelerGuiFixture gui;
        private readonly string path = Path.GetTempFileName();

        public PropertiesRefusedChangeTests(ModelerGuiFixture gui)
        {
            this.gui = gui;
        }

        public void Dispose()
        {
            gui.Gui.Project = null;
            File.Delete(path);
        }

        [Fact]
        public void RefusedEntityNameIsNotKeptInTheView()
        {
            var project = new Project { FilePath = path };
            var module = new Zenranix.Modeler.Projects.Module(project, "Sales");
            project.AddModule(module, false, false);
            gui.Gui.Project = project;
            var domainModel = module.DomainModel;
            var customer = new Entity(domainModel, "Customer");
            domainModel.AddEntity(customer);
            domainModel.AddEntity(new Entity(domainModel, "Order"));
            Database.Create(path, project, null);
            domainModel.UndoManager.Enabled = true;
            var selection = new Selection(null);
            selection.Set(customer);
            gui.MainForm.PropertiesControl.SetSelectedObject(selection, true);
            object shown = ((PropertyGrid)typeof(Zenranix.Modeler.DockControls.PropertiesControl)
                .GetField("propertyGrid", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(gui.MainForm.PropertiesControl)).SelectedObject;
            PropertyDescriptor name = TypeDescriptor.GetProperties(shown)["Name"];

            using (var closer = new Timer { Interval = 50 })
            {
                closer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Text == "Error").ToList().ForEach(f => f.Close());
                closer.Start();
                // A duplicate name, then a name the entity's name rules refuse.
                foreach (string refused in new[] { "Order", "1 Customer" })
                {
                    name.SetValue(shown, refused);
                    Assert.Equal("Customer", customer.Name);
                    Assert.Equal("Customer", name.GetValue(shown));
                }
                name.SetValue(shown, "Buyer");
            }

            Assert.Equal("Buyer", customer.Name);
            Assert.Equal("Buyer", name.GetValue(shown));
        }
    }
}
