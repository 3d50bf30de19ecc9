using System.Drawing;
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
            var tabs = DocumentTabs();

            var tab = tabs.GetTabRect(1);
            Click(tabs, new Point(tab.Right - 9, tab.Y + tab.Height / 2));
            Assert.Equal(2, tabs.TabCount);
            Assert.Same(domainModel, window.Form.GetActiveTabbedEditorControl()?.ViewedObject);
            MainWindow.Gui.CloseProject();
        }

        // With more tabs than fit, the strip shows ACT_Five (selected) and ACT_Six; the tabs scrolled out of sight
        // keep rectangles under them. A click on ACT_Six's label, where the longer tab out of sight before them has
        // its ×, selects ACT_Six and closes none. Shown from ACT_One on, the strip draws its right arrow over
        // ACT_Three's ×: a click there scrolls the strip and closes none.
        [Fact]
        public void AClickOnAShownTabOfAScrolledStripSelectsItAndClosesNone()
        {
            var microflows = OpenThreeDocuments("ACT_Three", "ACT_Four_With_A_Longer_Name", "ACT_Five", "ACT_Six");
            microflows[4].Edit();
            var tabs = DocumentTabs();
            var hidden = tabs.GetTabRect(Enumerable.Range(0, tabs.TabCount).Last(i => tabs.GetTabRect(i).X < 0));
            var point = new Point(hidden.Right - 9, hidden.Y + hidden.Height / 2);
            var six = tabs.GetTabRect(6);
            Assert.True(six.Contains(point) && point.X < six.Right - 16, "the point is on ACT_Six's label");

            Click(tabs, point);
            Assert.Equal(7, tabs.TabCount);
            Assert.Same(microflows[5], window.Form.GetActiveTabbedEditorControl()?.ViewedObject);

            microflows[0].Edit();
            var three = tabs.GetTabRect(3);
            Click(tabs, new Point(three.Right - 9, three.Y + three.Height / 2));
            Assert.Equal(7, tabs.TabCount);
            Assert.NotEqual(three, tabs.GetTabRect(3));
            MainWindow.Gui.CloseProject();
        }

        // Shown from ACT_One on, ACT_Three_With_A_Longer_Name starts before the strip's arrows and ends under them.
        // A click on its label, where its × comes to be once it is selected and scrolled into view, selects it and
        // closes none.
        [Fact]
        public void AClickOnAPartlyShownTabOfAScrolledStripSelectsItAndClosesNone()
        {
            var microflows = OpenThreeDocuments("ACT_Three_With_A_Longer_Name");
            var tabs = DocumentTabs();
            var shown = tabs.GetTabRect(3);
            microflows[0].Edit();
            var three = tabs.GetTabRect(3);
            var point = new Point(shown.Right - 9, shown.Y + shown.Height / 2);
            Assert.True(three.Contains(point) && point.X < three.Right - 16, "the point is on the label of ACT_Three_With_A_Longer_Name");

            Click(tabs, point);
            Assert.Equal(4, tabs.TabCount);
            Assert.Same(microflows[2], window.Form.GetActiveTabbedEditorControl()?.ViewedObject);
            MainWindow.Gui.CloseProject();
        }

        // The tabs of the active document, in the document area.
        private TabControl DocumentTabs()
        {
            Control tabs = window.Form.GetActiveTabbedEditorControl();
            while (!(tabs is TabControl))
                tabs = tabs.Parent;
            return (TabControl)tabs;
        }

        // A left click at the point, pressed and released as Mono's TabControl gets it.
        private static void Click(TabControl tabs, Point point)
        {
            var click = new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0);
            foreach (var handler in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(Control).GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(tabs, new object[] { click });
        }

        // The domain model, ACT_One, ACT_Two and the microflows named open in tabs, in that order.
        private static Microflow[] OpenThreeDocuments(params string[] more)
        {
            MainWindow.Open(MainWindow.SavedProject());
            var module = (Module)MainWindow.Project.UserModules.Single();
            var microflows = new[] { "ACT_One", "ACT_Two" }.Concat(more).Select(name => new Microflow(module, name)).ToArray();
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
