/*
 * Starts a Team Server download: it makes sure the user is signed in, collects a location and
 * target directory in a dialog, closes the open project and then checks out into that directory.
 * Checkout is the interactive entry point. DoCheckout does the SVN checkout and opens the result,
 * so it can also be called with a known location and directory.
 */
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Main;

namespace Zenranix.Modeler.VersionControl
{
    public static class RevCheckouter
    {
        public static void Checkout(RevLocation checkoutLocation = null)
        {
            if (!ModelerGui.Instance.MxIDConnector.EnsureSignedIn(false))
                return;

            var form = new RevCheckoutForm(checkoutLocation);

            var formConfig = new PropertiesFormConfig { HelpPageName = "Download+From+Team+Server+Dialog" };
            using (var dialog = new FormsForm("Download Project from Team Server", form, formConfig))
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;

            // The current project is closed only after the dialog returns OK, so cancelling the
            // dialog leaves it open; declining to close it stops the checkout.
            if (!ModelerGui.Instance.CloseProject(false))
                return;

            DoCheckout(form.CheckoutLocation, form.ProjectDirectory);
        }

        public static void DoCheckout(IRevLocation checkoutLocation, string projectDirectory)
        {
            // The progress callback writes into this local, so a failed or interrupted checkout
            // keeps it false and nothing is opened.
            var success = false;

            Dialogs.ProgressDo(false, false, info =>
                {
                    info.ReportMessage("Downloading project from Team Server...");
                    success = SvnUtil.Checkout(checkoutLocation, projectDirectory);
                });

            if (!success)
                return;

            // GetFiles without a search option looks only in the top directory. A project is
            // opened only when exactly one .mpr file is found; zero or several produce an info
            // message.
            var projectFiles = System.IO.Directory.GetFiles(projectDirectory, "*.mpr");
            if (projectFiles.Length == 1)
                new ProjectOpener().OpenProject(projectFiles[0], false);
            else
                Dialogs.Info(string.Format("Download was successful but there was {0} project file (*.mpr) in the root of the project directory.", 
                    projectFiles.Length == 0 ? "no" : "more than one"));
        }
    }    
}
