using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Tests.XPathConstraints;

namespace Zenranix.Modeler.Tests.Main
{
    public class UnhandledExceptionFormTests
    {
        /// <summary>
        /// The dialog that Program.HandleUnhandledException shows for an error: built with its error icon and the
        /// exception in its details and its buttons' captions whole, and Close ends it without sending feedback.
        /// </summary>
        [Fact]
        public void TheErrorDialogShowsItsIconAndTheExceptionAndCloses()
        {
            var exception = new InvalidOperationException("Oh noes!");
            bool iconShown = false;
            string texts = null;
            Button send = null;
            using (var closer = new Timer { Interval = 50 })
            {
                closer.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Oops!");
                    if (dialog == null)
                        return;
                    closer.Stop();
                    iconShown = XPathConstraintTests.AllControls(dialog).OfType<IconControl>().Any(i => i.Visible);
                    texts = string.Join("\n", XPathConstraintTests.AllControls(dialog).OfType<TextBox>().Select(t => t.Text));
                    send = XPathConstraintTests.AllControls(dialog).OfType<Button>().Single(b => b.Text == "Send feedback");
                    XPathConstraintTests.AllControls(dialog).OfType<Button>().Single(b => b.Text == "Close").PerformClick();
                };
                closer.Start();

                Assert.False(new UnhandledExceptionForm(null, exception).ShowDialog());
            }
            Assert.True(iconShown);
            Assert.Contains(exception.ToString(), texts);
            // Its buttons are as wide as their captions.
            Assert.True(send.Width >= TextRenderer.MeasureText(send.Text, send.Font).Width);
        }
    }
}
