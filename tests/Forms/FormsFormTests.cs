/*
 * Checks FormsForm's commit and cancel paths against a small property form defined here.
 * EntityForm edits a private copy of an entity's name: the text box reads and writes that copy,
 * validation rejects a blank name, and BeforeCommit alone writes the trimmed copy back. One test
 * commits an invalid name and then a valid one, with a timer closing the modal error box in
 * between. The other test types a new name and then cancels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Tests.Forms
{
    public class FormsFormTests
    {
        /// <summary>
        /// Holds the one value the form edits, starting as Customer.
        /// </summary>
        private class Entity
        {
            public string Name = "Customer";
        }

        /// <summary>
        /// Edits a copy of the name and writes it to the entity on commit, as the program's property
        /// forms do (EnumerationValueForm, EntityForm).
        /// </summary>
        private class EntityForm : FormObject
        {
            private readonly Entity entity;
            /// <summary>
            /// The working copy the text box edits; the entity changes only in BeforeCommit.
            /// </summary>
            private string name;

            public EntityForm(Entity entity)
            {
                this.entity = entity;
                name = entity.Name;
            }

            public override void CollectControls(FormSpec form)
            {
                // The validator returns null to pass. For whitespace such as two spaces, Trim
                // gives an empty string and the error is returned instead.
                form.AddGroupBox("General").AddTextBox("Name")
                    .Get(() => name)
                    .Set(v => name = v)
                    .Validate(() => name.Trim() == "" ? new Validation(ValidationType.Error, "The name cannot be empty.") : null);
            }

            public override bool BeforeCommit()
            {
                // Trimming here turns "Client " into "Client", and returning true lets the commit
                // finish with OK.
                entity.Name = name.Trim();
                return true;
            }
        }

        [Fact]
        public void OkValidatesFirstAndCommitsOnlyValidValues()
        {
            var entity = new Entity();
            var shownErrors = new List<string>();
            using (var form = new FormsForm("Edit Entity", new EntityForm(entity)))
            using (var closer = new Timer { Interval = 50 })
            {
                // Closes the error box that a failed validation shows, noting its text.
                closer.Tick += (s, e) =>
                {
                    // ToList copies the open forms first, because closing a box while enumerating
                    // OpenForms would change the collection being enumerated.
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Text == "Error").ToList())
                    {
                        shownErrors.Add(string.Join(" ", AllControls(open).OfType<Label>().Select(l => l.Text)));
                        open.Close();
                    }
                };
                closer.Start();
                form.Show();
                Application.DoEvents();

                TextBox nameBox = AllControls(form).OfType<TextBox>().Single();
                Assert.Equal("Customer", nameBox.Text);

                nameBox.Text = "  ";
                form.Commit();
                Assert.Equal(new[] { "The name cannot be empty." }, shownErrors);
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
                Assert.Equal("Customer", entity.Name);

                // Typing only updates the copy through the setter, so the entity keeps its old
                // name until Commit.
                nameBox.Text = "Client ";
                Application.DoEvents();
                Assert.Equal("Customer", entity.Name);
                form.Commit();
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal("Client", entity.Name);
                // There is still only one message, so the valid commit showed no error box.
                Assert.Single(shownErrors);
            }
        }

        [Fact]
        public void CancelLeavesTheModelAsItWas()
        {
            var entity = new Entity();
            using (var form = new FormsForm("Edit Entity", new EntityForm(entity)))
            {
                form.Show();
                Application.DoEvents();
                AllControls(form).OfType<TextBox>().Single().Text = "Other";
                // Cancel never reaches BeforeCommit, so the typed text stays in the form's copy
                // and the entity keeps its name.
                form.Cancel();
                Assert.Equal(DialogResult.Cancel, form.DialogResult);
                Assert.Equal("Customer", entity.Name);
            }
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child))
                {
                    yield return grandChild;
                }
            }
        }
    }
}
