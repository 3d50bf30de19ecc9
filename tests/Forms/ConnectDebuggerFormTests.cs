/*
 * Creates the program's debugger connection form by type name and shows it in a FormsForm. The
 * test switches the form to remote mode, commits without a password, then commits with one. A
 * timer closes each Error box that a failed commit shows and records its label text. Commit
 * returns only once that modal box closes, which lets the test check the message right after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Tests.Forms
{
    public class ConnectDebuggerFormTests
    {
        /// <summary>
        /// The program's own debugger connection form: choosing Remote brings the URL and password
        /// fields (the form collects its fields again); an empty password fails once, then OK passes.
        /// </summary>
        [Fact]
        public void RemoteConnectionNeedsAPasswordBeforeOk()
        {
            Type type = typeof(FormObject).Assembly.GetType("Zenranix.Modeler.MicroFlows.Debugger.ConnectDebuggerForm");
            // Passing true lets Activator use a non-public parameterless constructor.
            var formObject = (FormObject)Activator.CreateInstance(type, true);
            var shownErrors = new List<string>();
            using (var form = new FormsForm("Connect", formObject))
            using (var closer = new Timer { Interval = 50 })
            {
                closer.Tick += (s, e) =>
                {
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Text == "Error").ToList())
                    {
                        shownErrors.Add(string.Join(" ", All(open).OfType<Label>().Select(l => l.Text)));
                        open.Close();
                    }
                };
                closer.Start();
                form.Show();
                Application.DoEvents();
                // Before Remote is chosen, the form has no text boxes at all.
                Assert.Empty(All(form).OfType<TextBox>());

                // The second radio button is Remote. After DoEvents the form has rebuilt its
                // controls, with a URL box followed by a password box.
                All(form).OfType<RadioButton>().ElementAt(1).Checked = true;
                Application.DoEvents();
                List<TextBox> boxes = All(form).OfType<TextBox>().ToList();
                Assert.Equal(2, boxes.Count);
                Assert.Equal("https://www.example.com/debugger/", boxes[0].Text);

                form.Commit();
                Assert.Equal(new[] { "The password cannot be empty." }, shownErrors);
                Assert.NotEqual(DialogResult.OK, form.DialogResult);

                // Password is read by reflection because the type is only known at run time, and
                // after a passing commit it holds the typed text.
                boxes[1].Text = "secret";
                form.Commit();
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal("secret", type.GetProperty("Password").GetValue(formObject));
            }
        }

        /// <summary>
        /// Yields every descendant depth first, each control before its own children.
        /// </summary>
        private static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                {
                    yield return grandChild;
                }
            }
        }
    }
}
