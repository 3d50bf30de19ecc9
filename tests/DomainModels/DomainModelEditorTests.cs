/*
 * Drives a domain model open in the main window's editor the way a user would. The shared
 * fixture's project gets an entity, the model opens in a tab, and each test then works the model
 * through one of three routes: the Edit menu, the tool strip with mouse events sent to the canvas,
 * or a scripted run of the property dialogs. Mouse turns model coordinates into canvas events, so
 * positions in the tests are model positions. Each test checks its results against the model
 * itself: its entities, associations, indexes and undo description.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Tests.Main;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Tests.DomainModels
{
    /// <summary>
    /// A module's domain model open in its editor (DomainModelEditor) in a tab of the program's
    /// main window, as the Project Explorer opens it; the mouse works through the editor's canvas.
    /// </summary>
    [Collection("Main window")]
    public class DomainModelEditorTests : OpenProjectTests
    {
        private readonly DomainModel domainModel;
        private readonly Entity customer;
        private readonly DomainModelEditor editor;

        public DomainModelEditorTests(MainWindow window) : base(window)
        {
            // Single throws unless the open project has exactly one user module, so the fixture's
            // project must keep exactly one.
            var module = MainWindow.Project.UserModules.Single();
            domainModel = (DomainModel)module.DomainModel;
            // Customer is added before the editor opens, at y 300, away from the row at y 40 where
            // the drag test places its new entities.
            customer = new Entity(domainModel, "Customer", new Point(40, 300));
            domainModel.AddEntity(customer);
            // As the Project Explorer opens it (the new module's Add, a double click).
            module.DomainModel.Edit();
            editor = (DomainModelEditor)window.Form.GetActiveTabbedEditorControl();
            // Pending messages are processed before and after the window is activated and the
            // canvas focused, because the first test's ContainsFocus check needs the canvas to
            // hold focus.
            Application.DoEvents();
            window.Form.Activate();
            editor.Canvas.Focus();
            Application.DoEvents();
        }

        /// <summary>Presses, moves or releases the left button at a point of the model.</summary>
        private void Mouse(string action, int x, int y)
        {
            // The canvas's parent converts a model point into a viewport point, so the tests name
            // points in model units whatever the view shows.
            Point point = ((AutoCanvas)editor.Canvas.Parent).ModelToViewPort(new Point(x, y));
            // OnMouseDown, OnMouseMove and OnMouseUp are protected members of Control, so
            // reflection calls the one named by action. It passes a left-button event at the
            // converted point with one click and no wheel movement.
            typeof(Control).GetMethod("OnMouse" + action, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(editor.Canvas, new object[] { new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0) });
        }

        [Fact]
        public void SelectingAnEntityWithNothingCopiedOffersCopyButNoPaste()
        {
            editor.Selection.Set(customer);

            Assert.True(editor.ContainsFocus);
            // cut, copy, paste, delete
            Assert.Equal(new[] { true, true, false, true }, new[] { "Cut", "Copy", "Paste", "Delete" }.Select(i => window.MenuItem("Edit", i).Enabled));
        }

        [Fact]
        public void EntitiesPlacedWithTheToolStripAreJoinedByADragFromBorderToBorder()
        {
            // Both strips are private fields read by reflection, and the assertion checks that the
            // zoom bar does not cover the tool strip.
            var toolStrip = (ToolStrip)typeof(DomainModelEditor).GetField("toolStrip", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
            var zoomBar = (ToolStrip)typeof(DomainModelEditor).GetField("zoomBar", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
            Assert.False(toolStrip.Bounds.IntersectsWith(zoomBar.Bounds));
            ToolStripItem entityTool = toolStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "Entity");
            foreach (int x in new[] { 40, 300 })
            {
                // The Entity tool is clicked again before each placement. A press and release at
                // (x, 40) then creates one entity there, first named Entity and then Entity_2
                // because the first name is taken.
                entityTool.PerformClick();
                Mouse("Down", x, 40);
                Mouse("Up", x, 40);
            }
            Assert.Equal(new[] { "Customer", "Entity", "Entity_2" }, domainModel.Entities.Select(e => e.Name));
            // The two new entities are told apart by their locations, which equal the model points
            // that were clicked.
            IEntity order = domainModel.Entities.Single(e => e.Location == new Point(40, 40));
            IEntity line = domainModel.Entities.Single(e => e.Location == new Point(300, 40));

            // From the right border of the one to the left border of the other.
            Mouse("Down", 190, 60);
            Mouse("Move", 250, 60);
            Mouse("Up", 300, 60);

            IAssociation association = domainModel.Associations.Single();
            // The association name joins the parent's and the child's names with an underscore,
            // Entity + _ + Entity_2, and the entity where the drag began becomes Parent.
            Assert.Equal("Entity_Entity_2", association.Name);
            Assert.Same(order, association.Parent);
            Assert.Same(line, association.ChildEntity);
            Assert.Equal("add association 'Entity_Entity_2'", domainModel.UndoManager.UndoDescription);
            // A single undo removes the whole association, so the drag was recorded as one step.
            domainModel.UndoManager.Undo();
            Assert.Empty(domainModel.Associations);
        }

        [Fact]
        public void AddIndexWithNothingTickedIsRefusedAndAddsNoIndex()
        {
            // The attribute gives the Add Index dialog something that could be ticked, and the
            // script leaves it unticked.
            customer.AddAttribute(new Attr(customer, "Name", AttributeType.String));
            var user = new User()
                .Then("Properties of Entity", form =>
                {
                    var tabs = User.All(form).OfType<TabControl>().Single();
                    tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(p => p.Text == "Indexes");
                    User.PressTool(form, "New");
                })
                .Then("Add Index", form => User.Press(form, "OK"))
                .Answer("Error", "OK")
                .Then("Add Index", form => User.Press(form, "Cancel"))
                .Then("Properties of Entity", form => User.Press(form, "OK"));
            // The scripted user is active only inside this using, around the call that shows the
            // dialogs, and it answers them by title in the order listed.
            using (user)
                editor.EditProperties(customer);

            Assert.Empty(customer.Indexes);
            // Messages holds the text of each message box that was answered, so this assertion
            // shows exactly one error was shown.
            Assert.Equal(new[] { "Please select at least one attribute." }, user.Messages);
        }
    }
}
