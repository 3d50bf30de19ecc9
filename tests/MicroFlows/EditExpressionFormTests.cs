using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MicroFlows.Actions.Logging;
using Zenranix.Modeler.MicroFlows.Actions.Object.Change;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Tests.Model;
using Zenranix.Modeler.Tests.TextEditor;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Tests.MicroFlows
{
    /// <summary>
    /// The expression editor dialog as the log message action's form opens it for the node name:
    /// the action's context (its scope variables, a String expected) in EditExpressionForm, whose
    /// MicroflowExpressionEditController puts the expression language into a TextEditorControl.
    /// </summary>
    public class EditExpressionFormTests
    {
        private readonly LogMessageAction log;

        public EditExpressionFormTests()
        {
            ModelerCoreFixture.Start();
            var project = new Project();
            var module = new Module(project, "Sales");
            project.AddModule(module, false, false);
            var customer = new Entity(module.DomainModel, "Customer");
            module.DomainModel.AddEntity(customer);
            customer.AddAttribute(new Attr(customer, "Name", AttributeType.String));
            var microflow = new Microflow(module, "ACT_Log");
            module.AddDocument(microflow, false, false);

            var objects = microflow.ObjectCollection;
            objects.AddMicroFlowObject(new MicroflowParameter(objects, new Point(100, 0), "customer", DataType.Object(customer)));
            objects.AddMicroFlowObject(new MicroflowParameter(objects, new Point(200, 0), "c", DataType.Boolean));
            var start = new StartEvent(objects, new Point(100, 200));
            var activity = new ActionActivity(objects, new Point(300, 200), "Log");
            log = new LogMessageAction(activity);
            activity.Action = log;
            var end = new EndEvent(objects, new Point(500, 200));
            foreach (var obj in new MicroFlowObject[] { start, activity, end })
                objects.AddMicroFlowObject(obj);
            microflow.AddFlow(new SequenceFlow(microflow, start, 1, activity, 3));
            microflow.AddFlow(new SequenceFlow(microflow, activity, 1, end, 3));
            microflow.Postprocess();
        }

        /// <summary>The dialog as the log message action's form opens it for the node name, shown.</summary>
        private EditExpressionForm ShownForm()
        {
            var form = new EditExpressionForm("Log Node Name", log.GetMicroflowExpressionContext(), null);
            form.Show();
            Application.DoEvents();
            return form;
        }

        private static int[] Marks(TextEditorControl editor, string text)
        {
            editor.Text = text;
            Application.DoEvents();
            return ErrorMarks.Of(AllControls(editor).OfType<RichTextBox>().Single());
        }

        /// <summary>
        /// The syntax error (the second '+') is marked on its own character; the valid expression
        /// has no mark, and OK hands it back parsed.
        /// </summary>
        [Fact]
        public void SyntaxErrorIsMarkedAtItsTokenAndValidExpressionNot()
        {
            using (var form = ShownForm())
            {
                var editor = AllControls(form).OfType<TextEditorControl>().Single();

                Assert.Equal(new[] { 14 }, Marks(editor, "'Customer ' + + $customer/Name"));
                Assert.Empty(Marks(editor, "'Customer ' + $customer/Name"));

                form.Commit();
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal("'Customer ' + $customer/Name", form.Expression.ToString());
            }
        }

        /// <summary>
        /// Errors of a well-formed expression: an unknown member, an unknown variable on the second
        /// line, and a result of another type than the String the log node needs (all of it).
        /// </summary>
        [Fact]
        public void NamesAndTypeAreCheckedInTheActionsScope()
        {
            using (var form = ShownForm())
            {
                var editor = AllControls(form).OfType<TextEditorControl>().Single();

                Assert.Equal(new[] { 24, 25, 26 }, Marks(editor, "'Customer ' + $customer/Nme"));
                Assert.Equal(Enumerable.Range(8, 13), Marks(editor, "'a' +\n  $custmer/Name"));
                Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Marks(editor, "1 + 2"));
            }
        }

        /// <summary>
        /// A dateTime part beyond the Integer range and a max of a number and a String are marked,
        /// each on its call.
        /// </summary>
        [Fact]
        public void InvalidArgumentsOfDateTimeAndMaxAreMarked()
        {
            using (var form = ShownForm())
            {
                var editor = AllControls(form).OfType<TextEditorControl>().Single();

                Assert.Equal(Enumerable.Range(9, 20), Marks(editor, "toString(dateTime(3000000000))"));
                Assert.Equal(Enumerable.Range(9, 11), Marks(editor, "toString(max(1, 'a'))"));
            }
        }

        /// <summary>
        /// "($c) or true" typed key by key reads as typed: the ')' ends the word $c, so the completion
        /// list closes and the space after it puts no item in.
        /// </summary>
        [Fact]
        public void ACharacterThatEndsTheWordClosesTheCompletionList()
        {
            using (var form = ShownForm())
            {
                var box = AllControls(form).OfType<RichTextBox>().Single();

                TextEditorControlTests.Type(box, "($c) or true");
                Assert.Equal("($c) or true", box.Text);
            }
        }

        /// <summary>
        /// Escape, as the message loop hands it on (the dialog keys first), closes the completion list
        /// that '$' opened and leaves the dialog open with its text; a second Escape cancels the dialog.
        /// </summary>
        [Fact]
        public void EscapeClosesAnOpenCompletionListBeforeTheDialog()
        {
            using (var form = ShownForm())
            {
                var box = AllControls(form).OfType<RichTextBox>().Single();
                var list = AllControls(form).OfType<ListBox>().Single();
                var escape = Message.Create(box.Handle, 0x100, (IntPtr)Keys.Escape, IntPtr.Zero); // WM_KEYDOWN

                TextEditorControlTests.Type(box, "$");
                Assert.True(list.Visible);
                box.PreProcessControlMessage(ref escape);
                Assert.False(list.Visible);
                Assert.Equal(DialogResult.None, form.DialogResult);
                Assert.Equal("$", box.Text);

                box.PreProcessControlMessage(ref escape);
                Assert.Equal(DialogResult.Cancel, form.DialogResult);
            }
        }

        /// <summary>
        /// The item dialog of a Change object action, opened on an item that sets the String attribute
        /// Name: its expression is checked against the attribute's type.
        /// </summary>
        [Fact]
        public void AChangeItemsExpressionIsCheckedAgainstItsAttributesType()
        {
            var change = new ChangeAction(log.Container) { ChangeVariableName = "customer" };
            log.Container.Action = change;
            var item = new ChangeActionItem(change) { Attribute = change.Entity.GetAttributes(true, true, false).Single() };
            using (var form = new ChangeActionItemForm(change.Entity, item))
            {
                form.Show();
                Application.DoEvents();
                var editor = AllControls(form).OfType<TextEditorControl>().Single();

                Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Marks(editor, "1 + 2"));
                Assert.Empty(Marks(editor, "$customer/Name"));
            }
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child))
                    yield return grandChild;
            }
        }
    }
}
