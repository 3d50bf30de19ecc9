using System;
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
    /// NamedDocument.RenameTabbedDocument), with the project open in the program's main window, and
    /// the project file read again.
    /// </summary>
    [Collection("Main window")]
    public class RenameDocumentTests : IDisposable
    {
        private readonly string path = MainWindow.SavedProject();
        private readonly Microflow microflow;

        public RenameDocumentTests()
        {
            MainWindow.Open(path);
            var module = MainWindow.Project.UserModules.Single();
            microflow = new Microflow(module, "ACT_Order");
            module.AddDocument(microflow, true);
        }

        public void Dispose()
        {
            MainWindow.CloseProject();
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
