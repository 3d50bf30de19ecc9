using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Tests.OnlineServices;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Tests.Main
{
    /// <summary>
    /// Feedback (FeedbackForm.Show, which DEV > Core > Feedback calls, and Main/Feedback.cs) for a
    /// signed-in user, against the stand-in's tracker: Submit without a subject is refused and the
    /// form stays; with one, the tracker keeps the case and the program shows its number.
    /// </summary>
    [Collection("Main window")]
    public class FeedbackTests
    {
        [Fact]
        public void AnEmptySubjectIsRefusedAndTheTrackersCaseNumberIsShown()
        {
            var mxid = typeof(ModelerGui).GetField("mxid", BindingFlags.Instance | BindingFlags.NonPublic);
            var signedOut = mxid.GetValue(MainWindow.Gui);
            using (var tracker = new StandIn(true))
            using (var user = new User().Answer("Error", "OK").Answer("Information", "OK"))
            {
                mxid.SetValue(MainWindow.Gui, StandIn.SignedIn());
                try
                {
                    FeedbackForm.Show();
                    var form = Application.OpenForms.OfType<FormsForm>().Single(f => f.Text == "Submit Feedback");
                    var boxes = User.All(form).OfType<TextBox>().ToList();
                    boxes[1].Text = "The order form loses its lines";
                    User.Press(form, "Submit");
                    Assert.False(form.IsDisposed);

                    boxes[0].Text = "Order lines lost";
                    User.Press(form, "Submit");
                    Assert.True(form.IsDisposed);
                }
                finally
                {
                    mxid.SetValue(MainWindow.Gui, signedOut);
                }

                Assert.Equal(new[]
                {
                    "Please enter a subject for your feedback.",
                    "Thank you for your feedback. Feedback item #1 has been submitted successfully."
                }, user.Messages);
                var sent = File.ReadAllText(Path.Combine(tracker.FeedbackFolder, "1.txt"));
                Assert.Contains("Order lines lost", sent);
                Assert.Contains(StandIn.UserName, sent);
            }
        }
    }
}
