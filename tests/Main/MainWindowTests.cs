using System.IO;
using System.Linq;
using System.Windows.Forms;
using TD.SandDock;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.Tests.Main
{
    /// <summary>
    /// The main window's menus on an open project: its dock layout and documents (WindowsGUI's
    /// ProjectClosed and ProjectChanged handlers, the session) and Project > Synchronize Project Directory (FileSystemPluginRegistry).
    /// </summary>
    [Collection("Main window")]
    public class MainWindowTests
    {
        private readonly MainWindow window;

        public MainWindowTests(MainWindow window)
        {
            this.window = window;
        }

        // A project's close keeps the layout in the settings and shows the start tabs alone; the
        // next project's open brings the layout back.
        [Fact]
        public void TheLayoutIsKeptOnCloseAndComesBackOnOpen()
        {
            var path = MainWindow.SavedProject();
            var console = (DockControl)MainWindow.Gui.MainForm.ConsoleControl.Parent;
            MainWindow.Open(path);
            Assert.Equal(DockSituation.None, console.DockSituation);

            window.Click("View", "Console");
            Assert.Equal(DockSituation.Docked, console.DockSituation);
            window.Click("File", "Close Project");
            Assert.Null(MainWindow.Gui.Project);
            Assert.Equal(DockSituation.None, console.DockSituation);

            MainWindow.Open(path);
            Assert.Equal(DockSituation.Docked, console.DockSituation);
            MainWindow.Gui.CloseProject();
        }

        // A project opened again brings back its open documents, and the one in front is the main
        // window's active tab, which Help, Save and Export as Image act on.
        [Fact]
        public void TheReopenedDocumentIsTheActiveTab()
        {
            var path = MainWindow.SavedProject();
            MainWindow.Open(path);
            MainWindow.Project.UserModules.Single().DomainModel.Edit();
            window.Click("File", "Close Project");

            MainWindow.Open(path);
            Assert.Same(MainWindow.Project.UserModules.Single().DomainModel, window.Form.GetActiveTabbedEditorControl()?.ViewedObject);
            MainWindow.Gui.CloseProject();
        }

        // File > Close on the middle one of three documents shows the next one, and it is the active tab.
        [Fact]
        public void ClosingTheMiddleTabActivatesItsNeighbour()
        {
            var microflows = OpenThreeDocuments();
            microflows[0].Edit();

            window.Click("File", "Close");
            var active = window.Form.GetActiveTabbedEditorControl();
            Assert.Same(microflows[1], active?.ViewedObject);
            Assert.True(active.Visible);
            MainWindow.Gui.CloseProject();
        }

        // A click on the × of the middle tab, with the first one selected, closes the middle one and leaves the first active.
        [Fact]
        public void ClosingAnUnselectedTabWithItsCrossKeepsTheSelectedDocumentActive()
        {
            OpenThreeDocuments();
            var domainModel = MainWindow.Project.UserModules.Single().DomainModel;
            domainModel.Edit();
            Control tabs = window.Form.GetActiveTabbedEditorControl();
            while (!(tabs is TabControl))
                tabs = tabs.Parent;

            var tab = ((TabControl)tabs).GetTabRect(1);
            var click = new MouseEventArgs(MouseButtons.Left, 1, tab.Right - 9, tab.Y + tab.Height / 2, 0);
            foreach (var handler in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(Control).GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(tabs, new object[] { click });
            Assert.Equal(2, ((TabControl)tabs).TabCount);
            Assert.Same(domainModel, window.Form.GetActiveTabbedEditorControl()?.ViewedObject);
            MainWindow.Gui.CloseProject();
        }

        // The domain model, ACT_One and ACT_Two open in tabs, in that order.
        private static Microflow[] OpenThreeDocuments()
        {
            MainWindow.Open(MainWindow.SavedProject());
            var module = (Module)MainWindow.Project.UserModules.Single();
            var microflows = new[] { new Microflow(module, "ACT_One"), new Microflow(module, "ACT_Two") };
            module.DomainModel.Edit();
            foreach (var microflow in microflows)
            {
                module.AddDocument(microflow, false, false);
                microflow.Edit();
            }
            return microflows;
        }

        [Fact]
        public void SynchronizeMakesTheRemovedFoldersAgain()
        {
            var path = MainWindow.SavedProject();
            MainWindow.Open(path);
            var userlib = Path.Combine(Path.GetDirectoryName(path), "userlib");
            var resources = Path.Combine(Path.GetDirectoryName(path), "resources");
            Directory.Delete(userlib, true);
            Directory.Delete(resources, true);

            window.Click("Project", "Synchronize Project Directory");

            Assert.True(Directory.Exists(userlib));
            Assert.True(Directory.Exists(resources));
            MainWindow.Gui.CloseProject();
        }
    }
}
