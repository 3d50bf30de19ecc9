/*
 * Shows the conversion wizard as a modal dialog, but only after the JDK check passes. The wizard
 * controller carries the project, the starting conversion state and the save flag, and a generic
 * forms window hosts it.
 */
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Projects.ConversionWizard
{
    public static class ConversionWizardStarter
    {
        public static void Start(Core.IProject project, ConversionState migrateState, bool saveState)
        {
            if (!Deployer.CheckJdkValid(ModelerGui.Instance))
                return;

            var controller = new ConversionWizard(project, migrateState, saveState);
            using (var form = new FormsForm(controller))
            {
                form.Height = 800;
                form.Width = 768;
                // ShowDialog blocks until the wizard closes, and the using block then disposes the
                // form.
                form.ShowDialog();
            }
        }
    }
}
