/*
 * Drives the Project Explorer's context menus through the shared main window on its open project,
 * then checks the project model afterwards. Each click that opens dialogs is preceded by a User
 * script. Then acts on the next form with the given title, Answer presses a button on a message
 * box, and the steps are taken in the order they were queued. The using block ends the script
 * after the click returns.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Tests.Main;

namespace Zenranix.Modeler.Tests.Projects
{
    /// <summary>
    /// The project's structure through the Project Explorer's context menus (ProjectNode,
    /// FolderBaseNode, NamedDocumentNode) and the New Document form over DocumentTypeRegistry.
    /// </summary>
    [Collection("Main window")]
    public class ProjectExplorerTests : OpenProjectTests
    {
        public ProjectExplorerTests(MainWindow window) : base(window)
        {
        }

        /// <summary>
        /// Fills the dialog's only text box and presses OK; Single fails the test if the dialog has
        /// more than one text box.
        /// </summary>
        private static void TypeName(Form form, string name)
        {
            User.All(form).OfType<TextBox>().Single().Text = name;
            User.Press(form, "OK");
        }

        [Fact]
        public void ATakenModuleNameIsRefusedAModuleAndAFolderAreAdded()
        {
            // One click runs the whole script: the taken name is refused with an error box, OK
            // closes that box, and the next Add module dialog takes Sales.
            using (var user = new User()
                .Then("Add module", form => TypeName(form, "myfirstmodule"))
                .Answer("Error", "OK")
                .Then("Add module", form => TypeName(form, "Sales")))
            {
                window.Click(MainWindow.Project, "Add module...");
                Assert.Equal(new[] { "A module named 'myfirstmodule' already exists. Please choose another name for the module." }, user.Messages);
            }
            var sales = MainWindow.Project.UserModules.Single(m => m.Name == "Sales");

            using (new User().Then("Add Folder", form => TypeName(form, "Orders")))
                window.Click(sales, "Add", "Folder");
            Assert.Equal(new[] { "Orders" }, sales.Folders.Select(f => f.Name));
        }

        [Fact]
        public void ANewDocumentIsDuplicatedExcludedAndIncluded()
        {
            var module = MainWindow.Project.UserModules.Single();
            using (new User().Then("New Document", form =>
                {
                    User.All(form).OfType<ListView>().Single().Items.Cast<ListViewItem>().Single(i => i.Text == "Microflow").Selected = true;
                    User.Press(form, "OK");
                })
                .Then("Add Microflow", form => TypeName(form, "ACT_Order_Create")))
                window.Click(module, "Add", "Document");
            var microflow = module.GetDocuments<Microflow>().Single();
            Assert.Equal("ACT_Order_Create", microflow.Name);

            window.Click(microflow, "Duplicate");
            window.Click(microflow, "Exclude from project");
            // Only the copy is listed after the exclusion, while the excluded object keeps its own
            // name and has Excluded set.
            Assert.Equal(new[] { "ACT_Order_Create_2" }, module.GetDocuments<Microflow>().Select(m => m.Name));
            Assert.True(microflow.Excluded);

            window.Click(microflow, "Include in project");
            // Sorted because only the set of names after re-inclusion is checked, not their order.
            Assert.Equal(new[] { "ACT_Order_Create", "ACT_Order_Create_2" }, module.GetDocuments<Microflow>().Select(m => m.Name).OrderBy(n => n));
        }

        [Fact]
        public void AnExcludedDocumentInAFolderMovedToAnotherModuleGetsANameFreeThere()
        {
            var first = MainWindow.Project.UserModules.Single();
            using (new User().Then("Add module", form => TypeName(form, "Sales")))
                window.Click(MainWindow.Project, "Add module...");
            var sales = MainWindow.Project.UserModules.Single(m => m.Name == "Sales");
            using (new User().Then("Add Folder", form => TypeName(form, "Orders")))
                window.Click(sales, "Add", "Folder");
            var orders = sales.Folders.Single();
            Microflow excluded;
            // One Then step per CreateAndSaveDocument call, each keeping the proposed name; the
            // two modules accept the same document name.
            using (new User().Then("Add Microflow", form => User.Press(form, "OK")).Then("Add Microflow", form => User.Press(form, "OK")))
            {
                first.CreateAndSaveDocument<Microflow>("ACT_Order_Create");
                excluded = orders.CreateAndSaveDocument<Microflow>("ACT_Order_Create");
            }
            window.Click(excluded, "Exclude from project");

            // As dropping the folder on the other module in the Project Explorer does.
            first.MoveFolder(orders);

            // Moving the folder carries its excluded document to the first module, where the name
            // is already taken, so the document is renamed with the _2 suffix.
            Assert.Same(first, excluded.GetModule());
            Assert.Equal("ACT_Order_Create_2", excluded.Name);
        }
    }
}
