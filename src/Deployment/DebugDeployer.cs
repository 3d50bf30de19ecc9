/*
 * Prepares a project for debugging from Eclipse. After the dialog stores a valid runtime source
 * directory, it runs an ordinary project deploy with RunFilesGenerator's static Debug flag on. It
 * then links a 'debug-' folder inside that runtime directory to the project directory through a
 * junction point, and shows the import steps.
 */
using System;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using System.IO;

namespace Zenranix.Modeler.Deployment
{
    internal static class DebugDeployer
    {
        public static void DeployForEclipseDebug()
        {
            // The deploy and CopyDirectory both read the open project, so without one nothing
            // happens.
            if (ModelerGui.Instance.Project == null)
                return;

            if (!FormSpecUtil.ShowDialog(new DebugDeployForm(), "Deploy for Eclipse (Debug)", "", 640))
                return;

            try
            {
                // Debug selects the debug templates, the runtime source directory and the 'debug-'
                // prefix. The finally block resets it even if the deploy throws, so later ordinary
                // deploys are unaffected.
                RunFilesGenerator.Debug = true;
                ModelerGui.Instance.MenuProjectDeploy(false);
            }
            finally
            {
                RunFilesGenerator.Debug = false;
            }

            // E.g. runtime directory C:/src/runtime and safe name MyApp give
            // C:/src/runtime/debug-MyApp, the folder the user imports.
            var junctionDir = CopyDirectory(true);

            var message =
                string.Format(
                    "Please perform the following steps in order to debug the project from Eclipse.{0}{0}" +
                    "1. Import the project in Eclipse from the junction point at: {1}{0}"+
                    "2. Build the project in Eclipse.{0}"+
                    "3. Run the project using the generated launch configuration (it is located under 'OSGi Framework' in the Debug/Run configurations window).{0}",
                    Environment.NewLine, junctionDir);

            Dialogs.Info(message);
        }

        /// <returns>Location of new directory</returns>
        private static string CopyDirectory(bool createJunction)
        {
            var sourceDir = ModelerGui.Instance.Settings.RuntimeSourceDir;
            var dir = ModelerGui.Instance.Project.ProjectDir;
            var safeName = ModelerGui.Instance.Project.SafeName;

            var newDir = Path.Combine(sourceDir, "debug-" + safeName);
            if (!createJunction)
            {
                DirectoryCopy.Copy(dir, newDir);
                return newDir;
            }

            // A junction pointing at another directory is announced first; the create call below
            // then runs either way.
            var junctionExists = JunctionPoint.Exists(newDir);
            var target = junctionExists ? JunctionPoint.GetTarget(newDir) : "";
            if (junctionExists && target != dir)
            {
                Dialogs.AskConfirmation(string.Format("A junction point at '{0}' exists, but points to '{1}'. It will be overwritten to point to this project instead.", newDir, target));
            }

            try
            {
                JunctionPoint.Create(newDir, dir, true);
                return newDir;
            }
            catch (Exception ex)
            {
                // The error and the full exception text are shown, and the same path is still
                // returned for the instructions.
                Dialogs.Error(string.Format("Could not create junction point at '{0}': {1}", newDir, ex.Message),
                    ex.ToString());
                return newDir;
            }
        }

        class DebugDeployForm : FormObject
        {
            private string runtimeSourceDir;

            public DebugDeployForm()
            {
                runtimeSourceDir = ModelerGui.Instance.Settings.RuntimeSourceDir;
            }

            public override void CollectControls(FormSpec form)
            {
                form.AddDirectoryPicker("Runtime directory", "Please select the 'runtime' directory in your platform SVN checkout.")
                    .Get(() => runtimeSourceDir)
                    .Set(v => runtimeSourceDir = v);
            }

            public override bool BeforeCommit()
            {
                if (runtimeSourceDir.Trim() == "" || !Directory.Exists(runtimeSourceDir))
                {
                    Dialogs.Error("The directory that you selected does not exist.");
                    return false;
                }

                // The last path segment must equal 'runtime' exactly; a trailing separator gives
                // an empty file name and is rejected. Settings are written only when both checks
                // pass.
                if (Path.GetFileName(runtimeSourceDir) != "runtime")
                {
                    Dialogs.Error("Select the 'runtime' directory.");
                    return false;
                }

                ModelerGui.Instance.Settings.RuntimeSourceDir = runtimeSourceDir;
                return true;
            }
        }
    }
}
