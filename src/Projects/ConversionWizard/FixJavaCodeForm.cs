/*
 * A wizard page that removes two licensing Java actions from the System module and moves
 * references from the old logging package to the new one in all Java sources. The page only shows
 * an explanation and always enables Next. Pressing Next builds a two-step progress process. The
 * deletions run first, then every .java file under the project's Java source directory is
 * rewritten with the logging package replaced. Both steps go through the wizard's project, which
 * the base class exposes as Wizard.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Projects.ConversionWizard
{
    class FixJavaCodeForm : ConversionWizardNextForm
    {
        public FixJavaCodeForm(ConversionWizard wizard) : base(wizard)
        {
        }

        public override string Title
        {
            get { return "Java Code Conversion"; }
        }

        public override ConversionState ConversionState
        {
            get { return ConversionState.FixJavaCode; }
        }

        public override void CollectControls(IGroup grp, WindowsShell.WizardFormSpec controller)
        {
            var text = new[] {
                "Starting from Zenranix 5.0, the System module no longer contains licensing functionality.",
                "The Java actions that were part of this functionality will be removed.",
                "",
                "We moved the logging functionality to a different namespace.",
                "We will update the import statements in the Java code to reflect this change."
            }.NewlineSeparated();

            // The extra arguments give both labels a regular font style instead of the default.
            grp.AddLabel(text, 0, FontStyle.Regular);
            grp.AddLabel("Press 'Next' to apply these changes and continue the conversion wizard.", 0, FontStyle.Regular);
        }

        public override bool IsNextButtonEnabled()
        {
            return true;
        }

        protected override bool NextButtonPressed()
        {
            RunJavaConversion();

            return true;
        }

        private void RemoveJavaFiles()
        {
            var project = Wizard.Project;

            // The files are looked up in the actions folder of the System module's Java directory.
            // For example, ActivateLicenseJava resolves to actions/ActivateLicenseJava.java in
            // that folder.
            var actionsPath = Path.Combine(Locations.GetModuleJavaDirectory(project.MySystemModule, false), "actions");
            // The Select is lazy, so each FileInfo is created only as the loop below enumerates
            // it.
            var filesToRemove = new List<string> { "ActivateLicenseJava", "ResetLicenseJava" }.Select(a => new FileInfo(Path.Combine(actionsPath, a + ".java")));

            foreach (var file in filesToRemove)
            {
                // Files that are already missing are skipped, so repeating the step on a converted
                // project deletes nothing and does not throw.
                if (file.Exists)
                    file.Delete();
            }
        }

        private void RunJavaConversion()
        {
            var process = ProcessFactory.CreateProcess("Java Conversion", true);
            // The two steps run in the order they are added, so the licensing actions are gone
            // before the import rewrite scans the source tree.
            process.AddStep("Remove old System Java actions", false, info => RemoveJavaFiles());
            process.AddStep("Repair logging imports in Java actions", false, info => FixLoggingImports());

            ProgressUtil.Run(process);
        }

        private void FixLoggingImports()
        {
            var sourceDirectory = new DirectoryInfo(Locations.GetJavaSourceDirectory(Wizard.Project, false));
            // Without a Java source directory there is nothing to rewrite, and the step ends
            // quietly.
            if (!sourceDirectory.Exists)
                return;

            // The pattern is built once and shared by all parallel iterations, where every match
            // in a file's text is replaced with the new package name.
            var replaceRegex = new Regex("com.zenranix.m2ee.log");

            // Each iteration reads and writes only its own file, and the file is written back even
            // when no match was found.
            Parallel.ForEach(sourceDirectory.GetFiles("*.java", SearchOption.AllDirectories), file =>
                {
                    File.WriteAllText(file.FullName, replaceRegex.Replace(File.ReadAllText(file.FullName), "com.zenranix.logging"));
                });
        }
    }
}
