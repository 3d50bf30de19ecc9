using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MicroFlows.Actions.Variables.CreateVariableActions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Tests.Main;

namespace Zenranix.Modeler.Tests.MicroFlows
{
    /// <summary>
    /// A microflow open in its editor (MicroFlowEditor) in a tab of the program's main window,
    /// with two connected actions; the Edit menu copies, cuts and pastes through the program's
    /// clipboard (MicroflowBase.Crop, then a copy of the cropped microflow for each paste).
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
