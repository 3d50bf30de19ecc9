/*
 * Builds a saved project with two entities in one module, enables undo, sets one entity's
 * generalization directly and checks the description the undo manager reports for that step. A
 * temporary file serves as the project's path and as the database created there, and Dispose
 * deletes it after each test.
 */
using System;
using System.IO;
using Xunit;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Tests.Model;

namespace Zenranix.Modeler.Tests.DomainModels
{
    // What the Undo button and menu say after an entity was changed outside any form.
    public class EntityUndoTextTests : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates an empty file with a unique name, and xUnit builds a new
        /// instance for every test, so each test gets its own file.
        /// </summary>
        private readonly string path = Path.GetTempFileName();

        public void Dispose()
        {
            File.Delete(path);
        }

        [Fact]
        public void GeneralizationChosenFromTheEntitysMenuIsUndoneAsChangeGeneralization()
        {
            ModelerCoreFixture.Start();
            var project = new Project { FilePath = path };
            var module = new Zenranix.Modeler.Projects.Module(project, "Sales");
            project.AddModule(module, false, false);
            var domainModel = module.DomainModel;
            var customer = new Entity(domainModel, "Customer");
            var person = new Entity(domainModel, "Person");
            domainModel.AddEntity(customer);
            domainModel.AddEntity(person);
            Database.Create(path, project, null);
            domainModel.UndoManager.Enabled = true;

            // As the entity's "Select generalization..." menu item sets it.
            customer.SetGeneralization(person);

            Assert.Equal("change generalization", domainModel.UndoManager.UndoDescription);
        }
    }
}
