/*
 * Builds a project whose Sales module holds a Customer entity with a string Name, an integer Age
 * and one access rule. Each test parses text into that rule's constraint, post-processes it,
 * checks it and counts the errors reported. The last test drives the editor form through the
 * WinForms message loop, reading error marks and pressing OK.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Tests.Model;
using Zenranix.Modeler.Tests.TextEditor;
using Zenranix.Modeler.Utility.TextEditor;
using Zenranix.Modeler.XPathConstraints;

namespace Zenranix.Modeler.Tests.XPathConstraints
{
    /// <summary>
    /// The XPath constraint of an entity's access rule: parsed by XPathConstraint.FromString (the
    /// access rule form and the storage call it), bound to the rule's context by PostProcess and
    /// checked as AccessRule.Check checks it; and edited in the program's XPath constraint editor.
    /// </summary>
    public class XPathConstraintTests
    {
        private readonly AccessRule rule;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from a fresh project and
        /// rule.
        /// </summary>
        public XPathConstraintTests()
        {
            ModelerCoreFixture.Start();
            var project = new Project();
            var module = new Module(project, "Sales");
            project.AddModule(module, false, false);
            var customer = new Entity(module.DomainModel, "Customer");
            module.DomainModel.AddEntity(customer);
            customer.AddAttribute(new Attr(customer, "Name", AttributeType.String));
            customer.AddAttribute(new Attr(customer, "Age", AttributeType.Integer));
            rule = new AccessRule(customer);
            customer.AddAccessRule(rule);
        }

        /// <summary>
        /// Parse, then Postprocess, then Check, in that order. The fresh Problems object makes the
        /// count cover only this text.
        /// </summary>
        private int Errors(string text)
        {
            rule.Constraint = XPathConstraint.FromString(text);
            rule.Postprocess();
            var problems = new Problems(new Usages());
            rule.Constraint.Check(problems, rule);
            return problems.ErrorCount;
        }

        [Fact]
        public void ValidConstraintParsesAndChecksClean()
        {
            const string text = "[Name != empty and (Age >= 18 or contains(Name, 'x'))]";

            Assert.Equal(0, Errors(text));
            Assert.True(rule.Constraint.IsValid);
            // The constraint prints back exactly as written, spacing and parentheses included.
            Assert.Equal(text, rule.Constraint.ToString());
        }

        [Fact]
        public void SyntaxErrorGivesAnInvalidConstraintWithOneError()
        {
            // The missing operand after "or" gives exactly one error. The constraint is then
            // invalid but still keeps its source text.
            Assert.Equal(1, Errors("[Name = 'x' or ]"));
            Assert.False(rule.Constraint.IsValid);
            Assert.Equal("[Name = 'x' or ]", rule.Constraint.ToString());
        }

        [Fact]
        public void UnknownAttributeIsAnErrorOfAValidConstraint()
        {
            // The misspelt attribute still parses, so IsValid stays true. The error comes only
            // from checking against Customer, so validity here means syntax alone.
            Assert.Equal(1, Errors("[Nmae = 'x']"));
            Assert.True(rule.Constraint.IsValid);
        }

        /// <summary>
        /// The editor marks the token where the parse failed (the closing bracket), and nothing once
        /// the constraint is valid; OK then hands the parsed constraint back.
        /// </summary>
        [Fact]
        public void EditorMarksTheSyntaxErrorAndOkGivesTheConstraint()
        {
            using (var form = new XPathConstraintEditorForm(null, rule.GetXPathConstraintContext()))
            {
                form.Show();
                // Pumps the pending messages so that the form is laid out and its controls exist
                // before they are searched.
                Application.DoEvents();
                var editor = AllControls(form).OfType<TextEditorControl>().Single();
                var box = AllControls(editor).OfType<RichTextBox>().Single();

                editor.Text = "[Name = 'x' or ]";
                // The editor reacts to the text change only once messages are pumped; the error
                // marks are read after that.
                Application.DoEvents();
                // Offset 15 is the closing bracket in "[Name = 'x' or ]": the bracket is at 0, the
                // letters of Name at 1 to 4, and the final "]" at 15.
                Assert.Equal(new[] { 15 }, ErrorMarks.Of(box));

                editor.Text = "[Name = 'x' or Age > 3]";
                Application.DoEvents();
                Assert.Empty(ErrorMarks.Of(box));

                // Single throws unless exactly one button says OK. Clicking it closes the dialog
                // with OK and exposes the parsed constraint.
                AllControls(form).OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.True(form.Constraint.IsValid);
                Assert.Equal("[Name = 'x' or Age > 3]", form.Constraint.ToString());
            }
        }

        /// <summary>
        /// Walks depth first, yielding each child before its own descendants, so controls nested at
        /// any depth are found.
        /// </summary>
        internal static IEnumerable<Control> AllControls(Control parent)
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
