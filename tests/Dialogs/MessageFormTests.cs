/*
 * Checks the layout of the message boxes Dialogs shows by reading their controls while they are
 * open. Each test starts a 50 ms timer that waits for the box by its title, copies bounds and
 * sizes into locals, and clicks a button to close it. The asserts run only after the blocking call
 * returns, on the copied values.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ModelerDialogs = Zenranix.Modeler.Utility.Dialogs;

namespace Zenranix.Modeler.Tests.MessageBoxes
{
    public class MessageFormTests
    {
        /// <summary>
        /// A message that wraps to three lines in the box's 420 pixels is shown whole: the label and the box grow to
        /// its three lines and the OK button stands below them.
        /// </summary>
        [Fact]
        public void AThreeLineMessageIsShownWhole()
        {
            const string message = "Thank you for your feedback. Feedback item #1 has been submitted successfully. "
                + "We will look into it as soon as we can.";
            Rectangle label = Rectangle.Empty, ok = Rectangle.Empty;
            int lineHeight = 0, clientHeight = 0;
            using (var closer = new Timer { Interval = 50 })
            {
                closer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Information");
                    // Ticks that come before the box opens find no form and wait for the next
                    // tick.
                    if (box == null)
                        return;
                    closer.Stop();
                    // Single also asserts that the box has exactly one label and one button.
                    Label text = box.Controls.OfType<Label>().Single();
                    Button button = box.Controls.OfType<Button>().Single();
                    label = text.Bounds;
                    ok = button.Bounds;
                    lineHeight = text.Font.Height;
                    clientHeight = box.ClientSize.Height;
                    button.PerformClick();
                };
                closer.Start();
                ModelerDialogs.Info(message);
            }
            // The range means three lines, not two or four: with a Font.Height of 15, the label
            // must be 45 to 59 pixels high.
            Assert.InRange(label.Height, 3 * lineHeight, 4 * lineHeight - 1);
            Assert.True(label.Width <= 420);
            Assert.True(ok.Top > label.Bottom);
            // The client area reaches past the button, so the button is not cut off at the bottom.
            Assert.True(clientHeight > ok.Bottom);
        }
    
        /// <summary>
        /// Buttons with long captions (the error dialog's question) are as wide as their captions and stay inside
        /// the box.
        /// </summary>
        [Fact]
        public void LongButtonCaptionsAreShownWholeInsideTheBox()
        {
            string[] captions = { "Yes, please!", "No thanks, submit without description" };
            Button[] buttons = null;
            int clientWidth = 0;
            using (var closer = new Timer { Interval = 50 })
            {
                closer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Question");
                    if (box == null)
                        return;
                    closer.Stop();
                    buttons = box.Controls.OfType<Button>().ToArray();
                    clientWidth = box.ClientSize.Width;
                    // The first caption is clicked, and the call below must return that caption.
                    buttons.First(b => b.Text == captions[0]).PerformClick();
                };
                closer.Start();
                Assert.Equal(captions[0], ModelerDialogs.AskQuestion("Add a description?", captions, captions[0]));
            }
            foreach (Button button in buttons)
            {
                // TextRenderer measures the caption in the button's own font. The button's text is
                // the message shown if the check fails.
                Assert.True(button.Width >= TextRenderer.MeasureText(button.Text, button.Font).Width, button.Text);
                // A Left from 0 to clientWidth minus the button's width keeps the whole button
                // inside the box; with a 500-pixel client area and a 200-pixel button, Left must
                // be 0 to 300.
                Assert.InRange(button.Left, 0, clientWidth - button.Width);
            }
        }
    }
}
