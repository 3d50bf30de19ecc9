/*
 * Creates the build error dialog by type name with a two-line message. It checks that the text box
 * shows the message unchanged, that the box cannot be edited, and that Close is the only visible
 * button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Tests.Forms
{
    public class ShowCompileErrorsFormTests
    {
        /// <summary>
        /// The compiler output is shown whole in a box the user cannot change, and the dialog only
        /// offers Close.
        /// </summary>
        [Fact]
        public void ShowsTheCompilerOutputReadOnlyWithOnlyClose()
        {
            Type type = typeof(FormsForm).Assembly.GetType("Zenranix.Modeler.Deployment.ShowCompileErrorsForm");
            // The line break in the text checks that the box keeps the message as given, across
            // lines.
            string output = "Foo.java:3: error: ';' expected" + Environment.NewLine + "1 error";
            using (var form = (Form)Activator.CreateInstance(type, output))
            {
                form.Show();
                Application.DoEvents();

                TextBox box = All(form).OfType<TextBox>().Single();
                Assert.Equal(output, box.Text);
                // Either read-only or disabled counts as unchangeable.
                Assert.True(box.ReadOnly || !box.Enabled);
                // Hidden buttons are left out, so only the visible ones must come down to Close.
                Assert.Equal(new[] { "Close" }, All(form).OfType<Button>().Where(b => b.Visible).Select(b => b.Text).ToArray());
            }
        }

        /// <summary>
        /// Depth-first walk over every nested control.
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
