using System;
using System.IO;
using System.Linq;
using Xunit;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Tests.Main;

namespace Zenranix.Modeler.Tests.Storage
{
    /// <summary>
    /// A document of a saved project renamed as the Project Explorer renames it (F2:
    /// NamedDocument.RenameTabbedDocument), with the project open in the program's GUI core, and
    /// the project file read again.
    /// </summary>
    public class RenameDocumentTests : IClassFixture<ModelerGuiFixture>, IDisposable
    {
        private readonly ModelerGuiFixture gui;
        private readonly string path = Path.GetTempFileName();
        private readonly Microflow microflow;

        public RenameDocumentTests(ModelerGuiFixture gui)
        {
            this.gui = gui;
            var project = new Project { FilePath = path };
            var module = new Zenranix.Modeler.Projects.Module(project, "Sales");
            microflow = new Microflow(module, "ACT_Order");
            module.AddDocument(microflow, false, false);
            project.AddModule(module, false, false);
            Database.Create(path, project, null);
            gui.Gui.Project = project;
        }

        public void Dispose()
        {
            gui.Gui.Project = null;
            File.Delete(path);
        }

        [Fact]
        public void RenamedDocumentKeepsItsNameWhenTheProjectIsReadAgain()
        {
            Assert.True(microflow.RenameTabbedDocument("ACT_Order_Create"));

            var loaded = Database.Do(path, false, db => db.Load<Project>(null, false));
            Microflow loadedMicroflow = loaded.UserModules.Single().Documents.OfType<Microflow>().Single();
            Assert.Equal("ACT_Order_Create", loadedMicroflow.Name);
        }
    }
}
