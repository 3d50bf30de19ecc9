using System;
using System.Drawing;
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
    /// form stays; the "Upload file" row shows its label, the path, Browse... and Clear side by side,
    /// and the file chosen with Browse... is shown; with a subject, the tracker keeps the case with
    /// the file and the program shows its number.
    /// </summary>
    [Collection("Main window")]
    public class FeedbackTests
    {
        [Fact]
        public void AnEmptySubjectIsRefusedAndTheTrackersCaseNumberIsShownForTheFeedbackWithItsFile()
        {
            var upload = Path.Combine(Path.GetTempPath(), "feedback-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(upload, "The lines of order 42");
            var mxid = typeof(ModelerGui).GetField("mxid", BindingFlags.Instance | BindingFlags.NonPublic);
            var signedOut = mxid.GetValue(MainWindow.Gui);
            using (var tracker = new StandIn(true))
            using (var user = new User().Answer("Error", "OK").ChooseFile("Select File to Upload", upload).Answer("Information", "OK"))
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

                    var path = boxes.Single(b => b.Text == "(none)");
                    var label = User.All(form).OfType<Label>().Single(l => l.Text == "Upload file");
                    var browse = User.All(form).OfType<Button>().Single(b => b.Text == "Browse...");
                    var clear = User.All(form).OfType<Button>().Single(b => b.Text == "Clear");
                    // Side by side, each whole inside the panels around them (not cut off by their
                    // column), and Browse... wide enough for its caption.
                    var row = new Control[] { label, path, browse, clear };
                    Func<Control, Rectangle> bounds = c => c.RectangleToScreen(c.ClientRectangle);
                    Func<Control, bool> whole = null;
                    whole = c => c.Parent == null || (bounds(c.Parent).Contains(bounds(c)) && whole(c.Parent));
                    Assert.True(row.All(c => whole(c)) && row.Zip(row.Skip(1), (a, b) => bounds(a).Right <= bounds(b).Left).All(b => b)
                        && TextRenderer.MeasureText(browse.Text, browse.Font).Width < browse.Width,
                        string.Join(" ", row.Select(c => bounds(c).ToString())));
                    User.Press(form, "Browse...");
                    Assert.Equal(upload, path.Text);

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
                Assert.Contains("filename=\"" + Path.GetFileName(upload) + "\"", sent);
                Assert.Contains("The lines of order 42", sent);
            }
        }
    }
}
