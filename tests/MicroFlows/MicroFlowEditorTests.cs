using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MicroFlows.Actions.List.AggregateActions;
using Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve;
using Zenranix.Modeler.MicroFlows.Actions.Variables.CreateVariableActions;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Tests.Common;
using Zenranix.Modeler.Tests.Main;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Tests.MicroFlows
{
    /// <summary>
    /// A microflow open in its editor (MicroFlowEditor) in a tab of the program's main window,
    /// with two connected actions; the Edit menu copies, cuts and pastes through the program's
    /// clipboard (MicroflowBase.Crop, then a copy of the cropped microflow for each paste). A microflow saved and
    /// opened again is checked as the Error List checks it, with its actions' expected types and the variables its split, Aggregate list and Retrieve read.
    /// </summary>
    [Collection("Main window")]
    public class MicroFlowEditorTests : OpenProjectTests
    {
        private readonly Microflow microflow;
        private readonly ActionActivity createCount, createLabel;
        private readonly MicroFlowEditor editor;

        public MicroFlowEditorTests(MainWindow window) : base(window)
        {
            var module = (Module)MainWindow.Project.UserModules.Single();
            microflow = new Microflow(module, "ACT_CreateOrder");
            module.AddDocument(microflow, false, false);
            createCount = CreateVariable("count", new Point(200, 200));
            createLabel = CreateVariable("label", new Point(400, 200));
            microflow.AddFlow(new SequenceFlow(microflow, createCount, 1, createLabel, 3));
            microflow.Edit();
            editor = (MicroFlowEditor)window.Form.GetActiveTabbedEditorControl();
            Application.DoEvents();
            window.Form.Activate();
            editor.Focus();
            Application.DoEvents();
        }

        private ActionActivity CreateVariable(string name, Point location)
        {
            var activity = new ActionActivity(microflow.ObjectCollection, location, "Create");
            activity.Action = new CreateVariableAction(activity) { VariableName = name, VariableDataType = DataType.Integer };
            microflow.ObjectCollection.AddMicroFlowObject(activity);
            return activity;
        }

        private string[] VariableNames()
        {
            return microflow.ObjectCollection.Objects.OfType<ActionActivity>().Select(a => ((CreateVariableAction)a.Action).VariableName).ToArray();
        }

        [Fact]
        public void ACopiedActionIsPastedAsNewActionsAndACutOneMoves()
        {
            editor.Selection.Set(createCount);
            Assert.True(editor.ContainsFocus);
            window.Click("Edit", "Copy");
            window.Click("Edit", "Paste");
            window.Click("Edit", "Paste");

            Assert.Equal(new[] { "count", "label", "count_1", "count_2" }, VariableNames());
            Assert.Same(microflow.ObjectCollection, createCount.Container);
            Assert.Equal(new Point(200, 200), createCount.GetMiddlePoint());
            Assert.Single(microflow.Flows);
            Assert.Equal("paste", microflow.UndoManager.UndoDescription);
            microflow.UndoManager.Undo();
            Assert.Equal(new[] { "count", "label", "count_1" }, VariableNames());

            editor.Selection.Set(createLabel);
            window.Click("Edit", "Cut");
            window.Click("Edit", "Paste");
            Assert.Equal(new[] { "count", "count_1", "label" }, VariableNames());
            Assert.Empty(microflow.Flows);
        }

        /// <summary>
        /// The Exclusive split's dialog as a double click in the editor opens it: what is typed key by key
        /// into the caption and the expression reads as typed and OK keeps it.
        /// </summary>
        [Fact]
        public void TheSplitDialogTakesTheCaptionAndExpressionAsTyped()
        {
            var split = new ExclusiveSplit(microflow.ObjectCollection, new Point(300, 400));
            microflow.ObjectCollection.AddMicroFlowObject(split);
            using (new User().Then("Exclusive Split", form =>
            {
                User.All(form).OfType<TextBox>().First().Focus();
                Type(form, "Is new");
                User.All(form).OfType<RichTextBox>().Single().Focus();
                Type(form, "true");
                User.Press(form, "OK");
            }))
                split.OnDoubleClick();
            Assert.Equal("Is new", split.Caption);
            Assert.Equal("true", ((ExpressionSplitCondition)split.SplitCondition).Expression.ToString());
        }

        /// <summary>
        /// start -> Create variable Count (Integer/Long, true) -> Create variable IsBig (Boolean, true) -> split $IsBig -> end,
        /// saved with Save All and opened again as the program opens a project; gives the loaded microflow.
        /// </summary>
        private Microflow SavedAndOpenedAgain()
        {
            return SavedAndOpenedAgain(added =>
            {
                var split = new ExclusiveSplit(added.ObjectCollection, new Point(500, 200));
                added.ObjectCollection.AddMicroFlowObject(split, new Point(500, 200));
                ((SequenceFlow)added.FindFlowAt(Util.GetRectangle(new Point(500, 200), split.Size))).InsertFlowObject(new Point(500, 200), split);
                ((ExpressionSplitCondition)split.SplitCondition).Expression = MicroFlowExpression.FromString("$IsBig");
                ProjectCheckTests.Drop(added, "Create variable", new Point(350, 200));
                ProjectCheckTests.Drop(added, "Create variable", new Point(200, 200));
                var creates = added.ObjectCollection.Objects.OfType<ActionActivity>().OrderBy(a => a.GetMiddlePoint().X).Select(a => (CreateVariableAction)a.Action).ToArray();
                creates[0].VariableName = "Count";
                creates[0].VariableDataType = DataType.Integer;
                creates[1].VariableName = "IsBig";
                foreach (var create in creates)
                    create.InitialValue = MicroFlowExpression.FromString("true");
            });
        }

        /// <summary>A new microflow ACT_Split (start -> end) that build fills, saved with Save All and opened again; gives the loaded microflow.</summary>
        private Microflow SavedAndOpenedAgain(Action<Microflow> build)
        {
            var module = MainWindow.Project.UserModules.Single();
            var added = new Microflow(module, "ACT_Split");
            added.Init();
            build(added);
            module.AddDocument(added, true, true);
            var path = MainWindow.Project.FilePath;
            window.Click("File", "Save All");
            MainWindow.CloseProject();
            MainWindow.Open(path);
            return MainWindow.Project.UserModules.Single().Documents.OfType<Microflow>().Single(m => m.Name == "ACT_Split");
        }

        private static string[] Problems()
        {
            return ProjectUtil.Check(MainWindow.Project).GetAllProblems().Where(p => p.Locations.Any(l => l.GetDocumentText() == "Microflow 'ACT_Split'")).Select(p => p.Message).ToArray();
        }

        [Fact]
        public void ACreateVariableOfAnotherTypeThanItsValueIsReported()
        {
            SavedAndOpenedAgain();
            Assert.Contains("Error(s) in microflow expression.", Problems());
        }

        /// <summary>
        /// IsBig, which only the split reads, is used; renamed in its Create variable dialog, the split reads the new name.
        /// </summary>
        [Fact]
        public void AVariableThatOnlyASplitReadsIsUsedAndRenamedInIt()
        {
            var microflow = SavedAndOpenedAgain();
            Assert.DoesNotContain("Variable 'IsBig' is never used.", Problems());
            microflow.Edit();
            var isBig = microflow.ObjectCollection.Objects.OfType<ActionActivity>().Single(a => ((CreateVariableAction)a.Action).VariableName == "IsBig");
            RenameInItsDialog(isBig, "Create Variable", "IsBig", "IsHuge");
            Assert.Equal("$IsHuge", ((ExpressionSplitCondition)microflow.ObjectCollection.Objects.OfType<ExclusiveSplit>().Single().SplitCondition).Expression.ToString());
            Assert.DoesNotContain(Problems(), m => m.Contains("IsBig") || m.Contains("IsHuge"));
        }

        /// <summary>
        /// Parameters Users (list of System.User) and Account (System.User), which only an Aggregate list (count of Users)
        /// and a Retrieve by association ($Account/System.UserRoles) read, saved and opened again.
        /// </summary>
        private Microflow ReadByAnAggregateListAndARetrieve()
        {
            return SavedAndOpenedAgain(added =>
            {
                var objects = added.ObjectCollection;
                objects.AddMicroFlowObject(new MicroflowParameter(objects, new Point(100, 50), "Users", DataType.List(SystemModule.UserId, added)));
                objects.AddMicroFlowObject(new MicroflowParameter(objects, new Point(200, 50), "Account", DataType.Object(SystemModule.UserId, added)));
                ProjectCheckTests.Drop(added, "Aggregate list", new Point(350, 200));
                ProjectCheckTests.Drop(added, "Retrieve", new Point(200, 200));
                var actions = objects.Objects.OfType<ActionActivity>().Select(a => a.Action).ToArray();
                var count = actions.OfType<AggregateAction>().Single();
                count.AggregateFunction = AggregateFunctionEnum.Count;
                count.InputVariableName = "Users";
                count.VariableName = "UserCount";
                var retrieve = actions.OfType<RetrieveAction>().Single();
                retrieve.VariableName = "Roles";
                ((AssociationRetrieveSource)retrieve.RetrieveSource).StartVariableName = "Account";
                ((AssociationRetrieveSource)retrieve.RetrieveSource).AssociationId = SystemModule.UserRolesId;
            });
        }

        /// <summary>
        /// Users, which only the Aggregate list reads, is used; renamed in its Parameter dialog, the Aggregate list reads the new name.
        /// </summary>
        [Fact]
        public void AListThatOnlyAnAggregateListReadsIsUsedAndRenamedInIt()
        {
            var microflow = ReadByAnAggregateListAndARetrieve();
            Assert.DoesNotContain("Variable 'Users' is never used.", Problems());
            microflow.Edit();
            RenameInItsDialog(microflow.ObjectCollection.Objects.OfType<MicroflowParameter>().Single(p => p.Name == "Users"), "Parameter", "Users", "AllUsers");
            Assert.Equal("AllUsers", microflow.ObjectCollection.Objects.OfType<ActionActivity>().Select(a => a.Action).OfType<AggregateAction>().Single().InputVariableName);
            Assert.DoesNotContain(Problems(), m => m.Contains("Users"));
        }

        [Fact]
        public void AParameterThatOnlyARetrieveByAssociationReadsIsUsed()
        {
            ReadByAnAggregateListAndARetrieve();
            Assert.DoesNotContain("Variable 'Account' is never used.", Problems());
        }

        /// <summary>
        /// Both actions selected and extracted with the editor's right-click "Extract submicroflow...": the new microflow
        /// gets Users and Account as parameters and has them in scope where its actions read them.
        /// </summary>
        [Fact]
        public void AnExtractedMicroflowHasItsParametersInScope()
        {
            var microflow = ReadByAnAggregateListAndARetrieve();
            ExtractWithTheEditor(microflow, microflow.ObjectCollection.Objects.OfType<ActionActivity>().ToArray());

            var extracted = MainWindow.Project.UserModules.Single().Documents.OfType<Microflow>().Single(m => m.Name != "ACT_Split" && m.Name != "ACT_CreateOrder");
            Assert.Equal(new[] { "Account", "Users" }, extracted.ObjectCollection.Objects.OfType<MicroflowParameter>().Select(p => p.Name).OrderBy(n => n));
            Assert.DoesNotContain(ProjectUtil.Check(MainWindow.Project).GetAllProblems(), p => p.Message.Contains("not in scope"));
        }

        /// <summary>
        /// Parameter Account, a Retrieve of Roles by $Account/System.UserRoles and two Aggregate lists (count of Roles) after it;
        /// the Retrieve and the first count extracted: the call that takes their place gives Roles, in scope where the second count reads it.
        /// </summary>
        [Fact]
        public void AVariableThatTheCallOfAnExtractedMicroflowGivesIsInScopeAfterIt()
        {
            var microflow = SavedAndOpenedAgain(added =>
            {
                added.ObjectCollection.AddMicroFlowObject(new MicroflowParameter(added.ObjectCollection, new Point(200, 50), "Account", DataType.Object(SystemModule.UserId, added)));
                ProjectCheckTests.Drop(added, "Aggregate list", new Point(500, 200));
                ProjectCheckTests.Drop(added, "Aggregate list", new Point(350, 200));
                ProjectCheckTests.Drop(added, "Retrieve", new Point(200, 200));
                var actions = added.ObjectCollection.Objects.OfType<ActionActivity>().Select(a => a.Action).ToArray();
                foreach (var count in actions.OfType<AggregateAction>())
                {
                    count.AggregateFunction = AggregateFunctionEnum.Count;
                    count.InputVariableName = "Roles";
                }
                var retrieve = actions.OfType<RetrieveAction>().Single();
                retrieve.VariableName = "Roles";
                ((AssociationRetrieveSource)retrieve.RetrieveSource).StartVariableName = "Account";
                ((AssociationRetrieveSource)retrieve.RetrieveSource).AssociationId = SystemModule.UserRolesId;
            });
            ExtractWithTheEditor(microflow, microflow.ObjectCollection.Objects.OfType<ActionActivity>().Where(a => a.GetMiddlePoint().X < 400).ToArray());

            Assert.DoesNotContain(Problems(), m => m.Contains("not in scope"));
        }

        /// <summary>Opens the microflow, selects the actions and extracts them with the editor's right-click "Extract submicroflow...", OK in its dialog.</summary>
        private void ExtractWithTheEditor(Microflow microflow, ActionActivity[] actions)
        {
            microflow.Edit();
            var canvas = User.All(window.Form.GetActiveTabbedEditorControl()).OfType<AutoCanvas>().Single();
            ((MicroFlowEditor)window.Form.GetActiveTabbedEditorControl()).Selection.SetMany(actions);
            Point point = canvas.ModelToViewPort(actions[0].GetMiddlePoint());
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            typeof(Control).GetMethod("OnMouseDown", flags).Invoke(canvas.ViewPort, new object[] { new MouseEventArgs(MouseButtons.Right, 1, point.X, point.Y, 0) });
            // The menu that the right click shows, among Mono's tool strips.
            var menu = ((List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null))
                .Select(w => w.Target).OfType<ContextMenuStrip>().Single(m => m.Visible);
            using (new User().Then("Add Microflow", form => User.Press(form, "OK")))
                menu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Extract submicroflow...").PerformClick();
        }

        /// <summary>Types the new name over the old one in the dialog that a double click on the object opens, and presses OK.</summary>
        private static void RenameInItsDialog(MicroFlowObject obj, string title, string oldName, string newName)
        {
            using (new User().Then(title, form =>
            {
                var name = User.All(form).OfType<TextBox>().Single(t => t.Text == oldName);
                name.Focus();
                name.SelectAll();
                Type(form, newName);
                User.Press(form, "OK");
            }))
                obj.OnDoubleClick();
        }

        /// <summary>Sends each character to the focused control as the keyboard does: key down, the character, key up.</summary>
        private static void Type(Form form, string text)
        {
            var wndProc = typeof(Control).GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            foreach (char c in text)
            {
                foreach (int message in new[] { 0x100, 0x102, 0x101 })
                {
                    Control focused = User.All(form).Single(x => x.Focused);
                    wndProc.Invoke(focused, new object[] { Message.Create(focused.Handle, message, (IntPtr)(message == 0x102 ? c : char.ToUpperInvariant(c)), IntPtr.Zero) });
                    Application.DoEvents();
                }
            }
        }
    }
}
