/*
 * The constructor builds a fixed project: two entities, an attribute, an association and a
 * microflow. It saves the project to a temporary file before each test. One test checks the unit
 * table and then the fully loaded model; the other reads a single unit by id.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Storage.Mpr;
using Zenranix.Modeler.Tests.Model;

namespace Zenranix.Modeler.Tests.Storage
{
    /// <summary>
    /// A project made of the program's model classes, put together as the program does it
    /// (PackageExporter, ProjectNode, Entity.AddAssociation), saved as the Saver does and read
    /// back as Loader30 and version control read it.
    /// </summary>
    public class ProjectFileTests : IDisposable
    {
        /// <summary>
        /// The test class is created per test, so each test gets a freshly saved file that Dispose
        /// deletes.
        /// </summary>
        private readonly string path = Path.GetTempFileName();
        private readonly Project project;
        private readonly Module module;
        private readonly Microflow microflow;

        public ProjectFileTests()
        {
            ModelerCoreFixture.Start();
            project = new Project();
            module = new Module(project, "Sales");
            var domainModel = module.DomainModel;
            var customer = new Entity(domainModel, "Customer", new Point(10, 20));
            var order = new Entity(domainModel, "Order", new Point(300, 20));
            domainModel.AddEntity(customer);
            domainModel.AddEntity(order);
            var attribute = new Attr(customer, "Name", AttributeType.String);
            attribute.Length = 100;
            customer.AddAttribute(attribute);
            // Order is the association's parent and Customer its child, as asserted after loading.
            order.AddAssociation(customer, "Order_Customer");
            microflow = new Microflow(module, "ACT_Order_Create");
            module.AddDocument(microflow, false, false);
            // The module is added to the project only after its entities and document exist, and
            // the save follows.
            project.AddModule(module, false, false);
            Database.Create(path, project, null);
        }

        public void Dispose()
        {
            File.Delete(path);
        }

        [Fact]
        public void SavedProjectLoadsBackEqual()
        {
            // At unit level, both the domain model and the microflow are stored as units contained
            // by the module.
            var units = MprLoader.LoadMpr(path, null, false).Units;
            Assert.Contains(project.ID, units.Keys);
            Assert.Equal(module.ID, units[module.DomainModel.ID].ContainerID);
            Assert.Equal(module.ID, units[microflow.ID].ContainerID);

            var loaded = Database.Do(path, false, db => db.Load<Project>(null, false));

            var loadedModule = (Module)loaded.UserModules.Single();
            Assert.Equal("Sales", loadedModule.Name);
            var entities = loadedModule.DomainModel.Entities;
            // Entities keep the order they were added in, so entities[0] is Customer and
            // entities[1] is Order.
            Assert.Equal(new[] { "Customer", "Order" }, entities.Select(e => e.Name));
            Assert.Equal(new Point(10, 20), entities[0].Location);
            var attribute = entities[0].Attributes.Single();
            Assert.Equal("Name", attribute.Name);
            Assert.Equal(AttributeType.String, attribute.Type);
            Assert.Equal(100, attribute.Length);
            var association = loadedModule.DomainModel.Associations.Single();
            Assert.Equal("Order_Customer", association.Name);
            // Assert.Same requires the association to point at the loaded entity instances
            // themselves, not at copies.
            Assert.Same(entities[1], association.Parent);
            Assert.Same(entities[0], association.ChildEntity);
            var loadedMicroflow = loadedModule.Documents.OfType<Microflow>().Single();
            Assert.Equal("ACT_Order_Create", loadedMicroflow.Name);
            Assert.Equal(microflow.ID, loadedMicroflow.ID);
        }

        [Fact]
        public void OneUnitLoadsByID()
        {
            MprUnit unit = MprLoader.LoadUnit(path, module.DomainModel.ID);

            Assert.Equal(module.ID, unit.ContainerID);
            // The unit's raw contents are read without building model objects, through the
            // "Entities" list and each entity's "Name" value.
            Assert.Equal(new[] { "Customer", "Order" }, unit.Contents.GetObjects("Entities").Select(e => (string)e.GetValue("Name")));
            // An id not in the file gives null rather than an exception.
            Assert.Null(MprLoader.LoadUnit(path, Guid.NewGuid()));
        }
    }
}
