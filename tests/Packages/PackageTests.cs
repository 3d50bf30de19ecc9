using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Tests.Main;

namespace Zenranix.Modeler.Tests.Packages
{
    /// <summary>
    /// Project, module and document packages through the menus that make and read them
    /// (PackageExporter; ProjectPackageImporter, ModulePackageImporter, DocumentPackageImporter):
    /// each comes back in; a package of another kind is refused.
    /// </summary>
    [Collection("Main window")]
    public class PackageTests : IDisposable
    {
        private readonly MainWindow window;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "modeler-packages-" + Guid.NewGuid().ToString("N"));

        public PackageTests(MainWindow window)
        {
            this.window = window;
            Directory.CreateDirectory(folder);
            MainWindow.Open(MainWindow.SavedProject());
        }

        public void Dispose()
        {
            MainWindow.Gui.CloseProject();
        }

        [Fact]
        public void AProjectPackageIsImportedBackAndIsNotAModule()
        {
            var projectPackage = Path.Combine(folder, "App.mpk");
            using (new User().ChooseFile("Create Project Package", projectPackage).Answer("Question", "No"))
                window.Click(MainWindow.Project, "Export project package...");

            MainWindow.Gui.Settings.DefaultProjectsDirectory = folder;
            using (new User().ChooseFile("Import Project Package", projectPackage).Then("Import Project Package", form =>
            {
                User.All(form).OfType<RadioButton>().Single(b => b.Text == "No").Checked = true;
                User.Press(form, "OK");
            }))
                window.Click("File", "Import Project Package...");
            Assert.Equal(Path.Combine(folder, "App", "App.mpr"), MainWindow.Project.FilePath);
            Assert.Equal(new[] { "MyFirstModule" }, MainWindow.Project.UserModules.Select(m => m.Name));

            using (var user = new User().ChooseFile("Import Module From Package", projectPackage).Answer("Error", "OK"))
            {
                window.Click(MainWindow.Project, "Import module package...");
                Assert.Equal(new[] { "Package '" + projectPackage + "' is not a module package, but a project package." }, user.Messages);
            }
            Assert.Equal(new[] { "MyFirstModule" }, MainWindow.Project.UserModules.Select(m => m.Name));
        }

        [Fact]
        public void AModulePackageReplacesAndAddsADocumentPackageAddsAndAModuleIsNotADocument()
        {
            var module = MainWindow.Project.UserModules.Single();
            module.AddDocument(new Microflow(module, "ACT_Order_Ship"), true, true);
            string modulePackage = Path.Combine(folder, "MyFirstModule.mpk"), documentPackage = Path.Combine(folder, "ACT_Order_Ship.mpk");
            using (new User().ChooseFile("Export Module To Package", modulePackage))
                window.Click(module, "Export module package...");
            using (new User().ChooseFile("Export Microflow To Package", documentPackage))
                window.Click(module.GetDocuments<Microflow>().Single(), "Export document package...");

            using (new User().ChooseFile("Import Module From Package", modulePackage).Then("Import Module", form => User.Press(form, "Import")))
                window.Click(MainWindow.Project, "Import module package...");
            var replaced = MainWindow.Project.UserModules.Single();
            Assert.NotSame(module, replaced);
            Assert.Equal(new[] { "ACT_Order_Ship" }, replaced.GetDocuments<Microflow>().Select(m => m.Name));

            using (new User().ChooseFile("Import Module From Package", modulePackage).Then("Import Module", form =>
            {
                User.All(form).OfType<RadioButton>().Single(b => b.Text == "Add as a new module").Checked = true;
                User.Press(form, "Import");
            }))
                window.Click(MainWindow.Project, "Import module package...");
            Assert.Equal(new[] { "MyFirstModule", "MyFirstModule_2" }, MainWindow.Project.UserModules.Select(m => m.Name));

            var folderOfShipping = replaced.CreateAndSaveFolder("Shipping");
            using (new User().ChooseFile("Import Document From Package", documentPackage).Answer("Warning", "Rename").Then("Rename Microflow", form => User.Press(form, "OK")))
                window.Click(folderOfShipping, "Import document package...");
            Assert.Equal(new[] { "ACT_Order_Ship_2" }, folderOfShipping.GetDocuments().Select(d => d.Name));

            using (var user = new User().ChooseFile("Import Document From Package", modulePackage).Answer("Error", "OK"))
            {
                window.Click(folderOfShipping, "Import document package...");
                Assert.Equal(new[] { "Package '" + modulePackage + "' is not a document package, but a module package." }, user.Messages);
            }
            Assert.Single(folderOfShipping.GetDocuments());
        }
    }
}
