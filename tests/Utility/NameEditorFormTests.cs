/*
 * Shows a NameEditorForm and clicks its OK button directly. It checks that the name check receives
 * the trimmed text, and that a refused name leaves DialogResult at None, so the dialog stays open.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Tests.Utility
{
    public class NameEditorFormTests
    {
        /// <summary>
        /// OK hands the trimmed name to the check; the dialog only closes with OK once the check
        /// accepts it.
        /// </summary>
        [Fact]
        public void OkClosesOnlyWhenTheCheckAcceptsTheTrimmedName()
        {
            string checkedName = null;
            // The check records the name it is given and refuses only "Taken".
            using (var form = new NameEditorForm("Rename", "Order").CheckName(n => { checkedName = n; return n != "Taken"; }))
            {
                form.Show();
                var textBox = form.Controls.OfType<TextBox>().Single();
                var ok = form.Controls.OfType<Button>().Single(b => b.Text == "OK");

                // The spaces around "Taken" are removed before the check sees it.
                textBox.Text = "  Taken ";
                ok.PerformClick();
                Assert.Equal("Taken", checkedName);
                Assert.Equal(DialogResult.None, form.DialogResult);

                textBox.Text = "Customer";
                ok.PerformClick();
                // An accepted name sets DialogResult to OK and becomes SelectedName.
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal("Customer", form.SelectedName);
            }
        }
    }
}
