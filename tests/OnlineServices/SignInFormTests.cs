/*
 * Tests SignInForm on its own. The form is given a delegate that plays the service, and the tests
 * click its controls directly. The first test feeds two results in turn and checks, after each
 * click, whether the dialog stays open and what password it holds. The second test checks the
 * password-modified flag before and after typing.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.MxIDIntegration;

namespace Zenranix.Modeler.Tests.OnlineServices
{
    // The sign-in dialog: a wrong password keeps it open with the password cleared; a sign-in closes
    // it with the result; a remembered password counts as unchanged until the user types.
    public class SignInFormTests
    {
        private static void ClickSignIn(Form form)
        {
            // The button is found by its text, so renaming it breaks this helper.
            form.Controls.OfType<Button>().Single(b => b.Text == "Sign In").PerformClick();
        }

        private static TextBox PasswordBox(Form form)
        {
            // The password box must be the only TextBox with UseSystemPasswordChar set, or Single
            // throws.
            return form.Controls.OfType<TextBox>().Single(t => t.UseSystemPasswordChar);
        }

        [Fact]
        public void AWrongPasswordKeepsTheDialogOpenAndASignInClosesIt()
        {
            // Each Sign In click calls the delegate, which returns the next answer; calls counts
            // the attempts.
            var answers = new[] { AuthorizationResult.PasswordWrong, AuthorizationResult.SignedIn };
            var calls = 0;
            using (var form = new SignInForm("demo", false, false, startup => answers[calls++]))
            {
                form.Show();
                PasswordBox(form).Text = "wrong";

                ClickSignIn(form);
                // A DialogResult of None means the form has not closed.
                Assert.Equal(DialogResult.None, form.DialogResult);
                // The wrong password is cleared, ready for another attempt.
                Assert.Equal("", form.GetPassword());

                PasswordBox(form).Text = "right";
                ClickSignIn(form);
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(AuthorizationResult.SignedIn, form.GetAuthorizationResult());
                Assert.Equal("right", form.GetPassword());
            }
        }

        [Fact]
        public void ARememberedPasswordIsUnmodifiedUntilTheUserTypes()
        {
            using (var form = new SignInForm("demo", true, true, startup => AuthorizationResult.SignedIn))
            {
                // The password the form starts with counts as unmodified.
                Assert.False(form.GetPasswordModified());
                Assert.True(form.GetRememberPassword());
                Assert.Equal("demo", form.GetUserName());

                // Setting Text counts as typing, so the flag turns true.
                PasswordBox(form).Text = "typed";
                Assert.True(form.GetPasswordModified());
            }
        }
    }
}
