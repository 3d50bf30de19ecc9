/*
 * Tests package export and import through the main window's menus. The User helper chooses files
 * and answers dialogs by title while window.Click runs a menu item. Each test makes packages in
 * its own folder, imports them back, and checks the project's modules, documents, messages or
 * files on disk. The tests share one window and one open project through the collection, so a
 * setting a test changes has to be put back.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ionic.Zip;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MicroFlows.Actions.Object.Change;
using Zenranix.Modeler.MicroFlows.Actions.Object.CreateChange;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Packages;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Tests.Common;
using Zenranix.Modeler.Tests.Main;

namespace Zenranix.Modeler.Tests.Packages
{
    /// <summary>
    /// Project, module and document packages through the menus that make and read them
    /// (PackageExporter; ProjectPackageImporter, ModulePackageImporter, DocumentPackageImporter):
    /// each comes back in, a replaced module with the errors a reopen shows; a package of another kind is refused.
    /// </summary>
    [Collection("Main window")]
    public class PackageTests : OpenProjectTests
    {
        /// <summary>
        /// Each test class instance gets its own folder for packages and unpacked projects.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "modeler-packages-" + Guid.NewGuid().ToString("N"));

        public PackageTests(MainWindow window) : base(window)
        {
            Directory.CreateDirectory(folder);
        }

        [Fact]
        public void AProjectPackageIsImportedBackAndIsNotAModule()
        {
            var projectPackage = Path.Combine(folder, "App.mpk");
            using (new User().ChooseFile("Create Project Package", projectPackage).Answer("Question", "No"))
                window.Click(MainWindow.Project, "Export project package...");

            // Import unpacks into this folder, which yields folder/App/App.mpr below.
            MainWindow.Gui.Settings.DefaultProjectsDirectory = folder;
            using (new User().ChooseFile("Import Project Package", projectPackage).Then("Import Project Package", form =>
            {
                // Chooses "No" in the import dialog before pressing OK.
                User.All(form).OfType<RadioButton>().Single(b => b.Text == "No").Checked = true;
                User.Press(form, "OK");
            }))
                window.Click("File", "Import Project Package...");
            Assert.Equal(Path.Combine(folder, "App", "App.mpr"), MainWindow.Project.FilePath);
            Assert.Equal(new[] { "MyFirstModule" }, MainWindow.Project.UserModules.Select(m => m.Name));

            // A project package offered as a module is refused with an error, and the modules stay
            // as they were.
            using (var user = new User().ChooseFile("Import Module From Package", projectPackage).Answer("Error", "OK"))
            {
                window.Click(MainWindow.Project, "Import module package...");
                Assert.Equal(new[] { "Package '" + projectPackage + "' is not a module package, but a project package." }, user.Messages);
            }
            Assert.Equal(new[] { "MyFirstModule" }, MainWindow.Project.UserModules.Select(m => m.Name));
        }

        [Fact]
        public void WithoutADefaultProjectsFolderAProjectPackageImportAsksForAFolder()
        {
            var projectPackage = Path.Combine(folder, "App.mpk");
            using (new User().ChooseFile("Create Project Package", projectPackage).Answer("Question", "No"))
                window.Click(MainWindow.Project, "Export project package...");

            var projectsFolder = MainWindow.Gui.Settings.DefaultProjectsDirectory;
            // With no default folder, the import dialog opens with an empty project directory.
            MainWindow.Gui.Settings.DefaultProjectsDirectory = null;
            // OK on the empty directory raises the error; after OK on the error, the dialog is
            // shown again and Cancel ends the import.
            using (var user = new User().ChooseFile("Import Project Package", projectPackage)
                .Then("Import Project Package", form => User.Press(form, "OK")).Answer("Error", "OK")
                .Then("Import Project Package", form => User.Press(form, "Cancel")))
            {
                window.Click("File", "Import Project Package...");
                Assert.Equal(new[] { "The project directory cannot be empty." }, user.Messages);
            }
            // The setting is put back for the other tests that share the window.
            MainWindow.Gui.Settings.DefaultProjectsDirectory = projectsFolder;
        }

        /// <summary>
        /// The project check's errors, as the Error List shows them.
        /// </summary>
        private static string[] Errors()
        {
            // Only errors count; warnings and other severities are left out.
            return ProjectUtil.Check(MainWindow.Project).GetAllProblems().Where(p => p.Severity == ProblemSeverity.Error).Select(p => p.Message).ToArray();
        }

        [Fact]
        public void AReplacedModuleShowsNoErrorThatAReopenDoesNotShow()
        {
            var module = MainWindow.Project.UserModules.Single();
            var customer = new Entity(module.DomainModel, "Customer");
            var order = new Entity(module.DomainModel, "Order");
            module.DomainModel.AddEntity(customer);
            module.DomainModel.AddEntity(order);
            // The association from Order to Customer that the microflow's action sets.
            var orderCustomer = order.AddAssociation(customer, "Order_Customer");
            // A microflow with parameter Customer whose Create object action sets Order_Customer to $Customer.
            var microflow = new Microflow(module, "ACT_Order_Create");
            microflow.Init();
            // An object parameter named Customer, so the expression $Customer in the action
            // resolves.
            microflow.ObjectCollection.AddMicroFlowObject(new MicroflowParameter(microflow.ObjectCollection, new Point(100, 0), "Customer", DataType.Object(customer)));
            ProjectCheckTests.Drop(microflow, "Create object", new Point(300, 200));
            // Drop adds exactly one activity, so Single finds the new Create object action.
            var create = (CreateChangeAction)microflow.GetAll<ActionActivity>().Single().Action;
            create.EntityId = order.Identifier;
            create.VariableName = "NewOrder";
            create.Items.Add(new ChangeActionItem(create) { Association = orderCustomer, Value = MicroFlowExpression.FromString("$Customer") });
            module.AddDocument(microflow, true, true);
            // As an editor does after an edit, so the export finds no errors and does not ask.
            MainWindow.Project.RaiseDocumentContentsChanged(microflow);
            var modulePackage = Path.Combine(folder, "MyFirstModule.mpk");
            using (new User().ChooseFile("Export Module To Package", modulePackage))
                window.Click(module, "Export module package...");

            using (new User().ChooseFile("Import Module From Package", modulePackage).Then("Import Module", form => User.Press(form, "Import")))
                window.Click(MainWindow.Project, "Import module package...");
            // The errors straight after replacing the module are compared with the errors after
            // closing and reopening the project; both lists must match in content and order.
            var replaced = Errors();
            var path = MainWindow.Project.FilePath;
            MainWindow.CloseProject();
            MainWindow.Open(path);
            Assert.Equal(Errors(), replaced);
        }

        [Fact]
        public void AModulePackageReplacesAndAddsADocumentPackageAddsAndAModuleIsNotADocument()
        {
            var module = MainWindow.Project.UserModules.Single();
            // With its start and end event, as a microflow the program adds has them: one without is an error in
            // the project check, and the module export asks first whether to go on.
            var microflow = new Microflow(module, "ACT_Order_Ship");
            microflow.Init();
            module.AddDocument(microflow, true, true);
            // One package holds the whole module and the other holds only the microflow.
            string modulePackage = Path.Combine(folder, "MyFirstModule.mpk"), documentPackage = Path.Combine(folder, "ACT_Order_Ship.mpk");
            using (new User().ChooseFile("Export Module To Package", modulePackage))
                window.Click(module, "Export module package...");
            using (new User().ChooseFile("Export Microflow To Package", documentPackage))
                window.Click(module.GetDocuments<Microflow>().Single(), "Export document package...");

            using (new User().ChooseFile("Import Module From Package", modulePackage).Then("Import Module", form => User.Press(form, "Import")))
                window.Click(MainWindow.Project, "Import module package...");
            var replaced = MainWindow.Project.UserModules.Single();
            // Replacing the module creates a new module object, but the exported microflow comes
            // back with it.
            Assert.NotSame(module, replaced);
            Assert.Equal(new[] { "ACT_Order_Ship" }, replaced.GetDocuments<Microflow>().Select(m => m.Name));

            using (new User().ChooseFile("Import Module From Package", modulePackage).Then("Import Module", form =>
            {
                // Adding instead of replacing gives the copy a "_2" suffix.
                User.All(form).OfType<RadioButton>().Single(b => b.Text == "Add as a new module").Checked = true;
                User.Press(form, "Import");
            }))
                window.Click(MainWindow.Project, "Import module package...");
            Assert.Equal(new[] { "MyFirstModule", "MyFirstModule_2" }, MainWindow.Project.UserModules.Select(m => m.Name));

            var folderOfShipping = replaced.CreateAndSaveFolder("Shipping");
            // The microflow's name is already taken in the module, so a warning offers to rename;
            // OK accepts the suggested name, ACT_Order_Ship_2.
            using (new User().ChooseFile("Import Document From Package", documentPackage).Answer("Warning", "Rename").Then("Rename Microflow", form => User.Press(form, "OK")))
                window.Click(folderOfShipping, "Import document package...");
            Assert.Equal(new[] { "ACT_Order_Ship_2" }, folderOfShipping.GetDocuments().Select(d => d.Name));

            // A module package offered as a document is refused, and the folder keeps only the
            // document imported before.
            using (var user = new User().ChooseFile("Import Document From Package", modulePackage).Answer("Error", "OK"))
            {
                window.Click(folderOfShipping, "Import document package...");
                Assert.Equal(new[] { "Package '" + modulePackage + "' is not a document package, but a module package." }, user.Messages);
            }
            Assert.Single(folderOfShipping.GetDocuments());
        }

        [Fact]
        public void AnImportedJavaActionReplacesALongerSourceOnDiskWhole()
        {
            var module = (Module)MainWindow.Project.UserModules.Single();
            var action = new JavaAction(module, "JA_Ship");
            module.AddDocument(action, true, true);
            // The Java source lives on disk beside the project, so its folder is created before
            // the file is written.
            var source = action.GetAbsoluteFilePath();
            Directory.CreateDirectory(Path.GetDirectoryName(source));
            File.WriteAllText(source, "class JA_Ship {}");
            var documentPackage = Path.Combine(folder, "JA_Ship.mpk");
            using (new User().ChooseFile("Export Java", documentPackage))
                window.Click(action, "Export document package...");

            module.RemoveDocument(action);
            // The file on disk is made longer than the exported source, so a write that leaves old
            // bytes behind would show.
            File.WriteAllText(source, "class JA_Ship { /* an older and longer source */ }");
            // Answering Yes to the question lets the import overwrite the existing source file.
            using (new User().ChooseFile("Import Document From Package", documentPackage).Answer("Question", "Yes"))
                window.Click(module, "Import document package...");
            // The whole file is replaced, with nothing left from the longer text.
            Assert.Equal("class JA_Ship {}", File.ReadAllText(source));
        }

        [Fact]
        public void ExtractingAChosenFileLeavesASiblingWithALongerNameAlone()
        {
            var archive = Path.Combine(folder, "files.zip");
            using (var zip = new ZipFile())
            {
                zip.AddEntry("widgets/Chart.mpk", "chosen");
                // The second entry's name starts with the first one's name, so a match on the name
                // prefix would wrongly pick it too.
                zip.AddEntry("widgets/Chart.mpk.old", "not chosen");
                zip.Save(archive);
            }
            var target = Path.Combine(folder, "target");
            using (var zip = ZipFile.Read(archive))
                PackageExtracter.Extract(zip, new[] { "widgets/Chart.mpk" }, target);
            // Only the chosen entry is extracted, with its folder path kept under target.
            Assert.Equal(new[] { "Chart.mpk" }, Directory.GetFiles(Path.Combine(target, "widgets")).Select(Path.GetFileName));
        }
    }
}
