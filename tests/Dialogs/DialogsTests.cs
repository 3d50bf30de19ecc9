/*
 * Checks the Dialogs question helpers by having a timer press a button by its caption while the
 * modal box is open. Press starts a 50 ms Windows Forms timer before the blocking call. The box's
 * message loop runs the timer's ticks, a tick clicks the button, and the call returns the answer.
 * The using block then disposes the timer.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ModelerDialogs = Zenranix.Modeler.Utility.Dialogs;

namespace Zenranix.Modeler.Tests.MessageBoxes
{
    public class DialogsTests
    {
        private enum Answer
        {
            [Description("Sign up")]
            SignUp,
            Cancel
        }

        /// <summary>
        /// Presses the button with the caption in the next message box that opens.
        /// </summary>
        private static Timer Press(string caption)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // ToList copies the open forms, so a click that closes one does not change the
                // collection being walked.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    Button button = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text == caption);
                    if (button != null)
                    {
                        // The timer is stopped before the click, so a later tick cannot press
                        // again.
                        timer.Stop();
                        button.PerformClick();
                    }
                }
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void EnumQuestionsAnswerTheValueWhoseCaptionWasPressed()
        {
            using (Press("Sign up"))
            {
                // SignUp comes back although Cancel is passed, so the pressed caption, taken from
                // the Description, decides the answer.
                Assert.Equal(Answer.SignUp, ModelerDialogs.AskInfo("Do you wish to sign up now?", Answer.Cancel));
            }
            using (Press("Cancel"))
            {
                Assert.Equal(Answer.Cancel, ModelerDialogs.AskWarning("Delete it?", Answer.SignUp));
            }
        }

        [Fact]
        public void YesNoWarningsAnswerTrueOnlyForYes()
        {
            using (Press("No"))
            {
                Assert.False(ModelerDialogs.AskWarning("Do you really want to reset the layout?"));
            }
            using (Press("Yes"))
            {
                Assert.True(ModelerDialogs.AskWarning("Do you really want to reset the layout?"));
            }
        }
    }
}
