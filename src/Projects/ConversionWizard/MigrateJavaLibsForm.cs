/*
 * A wizard page that moves a project's Java libraries from the legacy runtime library folder into
 * the project's user library folder. When the page activates, the project is checked for errors,
 * and Next stays disabled unless at most one error remains. Pressing Next runs a progress process
 * made of the deployment build phases with legacy libraries, then a Java compile, a jar dependency
 * analysis, copying of the matching legacy jars, and finally generation of run files without
 * legacy libraries. The step methods share state through the form's fields. The compile result,
 * the error text and the dependency list found by earlier steps decide what later steps do and
 * which message the page shows next time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Projects.ConversionWizard
{
    public class MigrateJavaLibsForm : ConversionWizardNextForm
    {
        /// <summary>
        /// This flag is cleared the first time the introduction text is shown, so later visits show
        /// either the compile errors or a retry message.
        /// </summary>
        private bool firstTimeOnForm = true;
        /// <summary>
        /// This is set by the compile step. It stays false until a compile with legacy libraries
        /// has succeeded, which selects the compile-error text on the page.
        /// </summary>
        private bool successCompileWithLegacyLibs;
        private readonly List<string> dependencies = new List<string>();
        private readonly bool javaActionsExist;
        private string errorText;
        private bool allErrorsSolved;

        public MigrateJavaLibsForm(ConversionWizard wizard) : base(wizard)
        {
        }

        public override ConversionState ConversionState { get { return ConversionState.MigrateJavaLibs; } }

        public override string Title
        {
            get { return "Migrate Java Libraries"; }
        }

        public override void Activated()
        {
            Problems result = Dialogs.ProgressDo("Checking project for errors...", () => ProjectUtil.Check(this.Wizard.Project));
            // At most one error is allowed because the project check itself reports one error
            // saying the conversion wizard must be completed. With two or more errors the page
            // asks the user to fix them and disables Next.
            this.allErrorsSolved = result.ErrorCount <= 1;
        }

        public override void CollectControls(Utility.Forms.IGroup grp, WindowsShell.WizardFormSpec controller)
        {
            // The branches are checked in priority order: unresolved project errors, then the
            // first visit, then a failed compile, and otherwise the generic retry message.
            if (!allErrorsSolved)
            {
                grp.AddLabel("Before you can press 'Next', all errors in your project should be solved. Only one error should remain: the one that says that you have to complete this conversion wizard. You can double-click that error to return to this conversion wizard. Please close the wizard and solve all the errors.");
            }
            else if (firstTimeOnForm)
            {
                var sb = new StringBuilder();
                sb.AppendLine("We will now migrate your Java libraries from Zenranix 4 to Zenranix 5.");
                sb.AppendLine("Press 'Next' to continue.");
                grp.AddLabel(sb.ToString());
                firstTimeOnForm = false;
            }
            else if (!successCompileWithLegacyLibs)
            {
                var sb = new StringBuilder();
                sb.Append("The wizard tried to compile your Java actions, but there are compilation errors. ");
                sb.Append("Before you can continue, you should fix these errors. ");
                sb.AppendLine("Please open the project in Eclipse to fix these errors manually.");
                sb.AppendLine();
                sb.AppendLine("Press 'Next' after all compilation errors are fixed.");
                grp.AddLabel(sb.ToString());
                // The text box reads errorText through a getter, so it shows the message that the
                // failed compile step stored.
                grp.AddMultilineTextBox(" ", 10).Get(() => errorText).ShowLabel(false).Resizable();
            }
            else
            {
                grp.AddLabel("An error occurred while running the migration. Press 'Next' to try again.");
            }
        }

        private bool MigrateJavaLibs()
        {
            // The deployment phases are added first and the wizard's own steps after them, so the
            // compile runs on a project that has already been initialised, cleaned and built with
            // legacy libraries.
            var progress = ProcessFactory.CreateProcess("Migrating Java Libraries", false);

            AddDeployStep(Wizard.Project, progress, true);
            progress.AddStep("Compile Java actions", false, BuildProjectWithLegacyLibs);
            progress.AddStep("Analyze dependencies", false, AnalyzeDependencies);
            progress.AddStep("Copy libraries", false, CopyLibraries);
            progress.AddStep("Finalize", false, GenerateRunFilesWithoutLegacyLibs);

            try
            {
                // The result of the run is what NextButtonPressed returns. It presumably reflects
                // whether a step set Cancelled, which leaves the wizard on this page.
                return ProgressUtil.Run(progress);
            }
            catch (ProgressException e)
            {
                // A failure raised inside a step arrives wrapped in a ProgressException, and only
                // its inner exception is handed to the deployer's handler before the method
                // reports failure.
                Deployer.HandleException(e.InnerException, "migrating Java libraries", "");
                return false;
            }
        }

        private void BuildProjectWithLegacyLibs(IProgressInfo info)
        {
            info.ReportMessage("Compiling Java actions...");

            var settings = CreateSettings(true);
            // The compile uses settings with legacy libraries enabled, so the Java actions are
            // compiled against the old runtime jars, whose use the analysis step then looks for.
            Utility.Result result = new CoreDeploymentWork().CompileJava(Wizard.Project, settings, true);
            successCompileWithLegacyLibs = result.Successful;

            if (!result.Successful)
            {
                // Cancelling here stops the remaining steps, so no dependencies are analysed or
                // copied after a failed compile.
                info.Cancelled = true;
                errorText = result.ErrorMessage;
            }
        }

        private void GenerateRunFilesWithoutLegacyLibs(IProgressInfo info)
        {
            info.ReportMessage("Finalizing...");

            // The final run files are generated with legacy libraries turned off, so the project
            // runs on the copied user-lib jars from then on.
            DeploymentSettings settings = CreateSettings(false);
            var generator = new RunFilesGenerator(Wizard.Project);
            generator.GenerateRunFiles(settings);
        }

        /// <summary>
        /// The deployment config is read again on each call. The only value that differs between
        /// callers is the legacy-libraries flag, and the rest of the settings are fixed to Deploy
        /// mode with the GUI's Java home and executable.
        /// </summary>
        private static DeploymentSettings CreateSettings(bool useLegacyLibs)
        {
            var deployConfig = DeploymentConfig.Read();
            var settings = new DeploymentSettings(DeploymentMode.Deploy, deployConfig,
                Locations.GetJavaHomeDir(ModelerGui.Instance), Locations.GetJavaExePath(ModelerGui.Instance),
                false, useLegacyLibs, "", false, false);
            return settings;
        }

        private static void AddDeployStep(Core.IProject project, IProcess process, bool useLegacyLibs)
        {
            var builder = new DeploymentProcessBuilder(project, Locations.GetJavaHomeDir(ModelerGui.Instance), Locations.GetJavaExePath(ModelerGui.Instance), false);
            var settings = CreateSettings(useLegacyLibs);

            // The four phases are added in lifecycle order: Init, Clean, BeforeBuild, Build.
            builder.AddBuildStepsForPhase(DeploymentPhase.Init, process, settings);
            builder.AddBuildStepsForPhase(DeploymentPhase.Clean, process, settings);
            builder.AddBuildStepsForPhase(DeploymentPhase.BeforeBuild, process, settings);
            builder.AddBuildStepsForPhase(DeploymentPhase.Build, process, settings);
        }

        private void AnalyzeDependencies(IProgressInfo info)
        {
            info.ReportMessage("Analyzing dependencies...");
            try
            {
                // The paths found by the analyser are appended to the shared list that
                // CopyLibraries reads in the next step.
                dependencies.AddRange(RunDependencyAnalyzer());
            }
            catch (Exception e)
            {
                // Any exception from the analyser cancels the process and becomes the message
                // shown in the error box.
                info.Cancelled = true;
                errorText = "Analyzing dependencies failed: " + e.Message;
            }
        }

        private IEnumerable<string> RunDependencyAnalyzer()
        {
            var analyzer = new JarAnalyzer(Wizard.Project);
            return analyzer.Run();
        }

        private void CopyLibraries(IProgressInfo info)
        {
            info.ReportMessage("Copying libraries...");

            // A legacy file is selected when its full path ends with any of the analysed
            // dependency strings, so a dependency given as a relative path or a bare file name
            // matches at the end of the path. The selection is ordered by file name so that the
            // copy list is written alphabetically.
            var oldLibF = new DirectoryInfo(Locations.GetLegacyRuntimeLibDirectory()).GetFiles("*", SearchOption.AllDirectories).Where(
                f => dependencies.Exists(d => f.FullName.EndsWith(d))).OrderBy(f => f.Name);
            
            var newLibDir = Locations.GetUserLibDirectory(Wizard.Project, false);
            // Create does nothing if the folder already exists, so the copy step can be retried.
            new DirectoryInfo(newLibDir).Create();

            StringWriter writer = new StringWriter();
            writer.WriteLine("Below are the libraries copied to user lib during conversion wizard:");
            writer.WriteLine();

            foreach (var lib in oldLibF)
            {
                var fullNewPath = Path.Combine(newLibDir, lib.Name);
                writer.WriteLine(lib.Name);
                // Only the file name is kept, so jars from different legacy subfolders land flat
                // in one folder, and an existing file of the same name is overwritten.
                File.Copy(lib.FullName, fullNewPath, true);
            }
            WriteToFile(writer.ToString());
        }

        private void WriteToFile(string dependenciesCopied)
        {
            // The report is written to a fixed file name in the deployment directory, which
            // replaces the report from any earlier run.
            var file = new StreamWriter(Path.Combine(Wizard.Project.DeploymentDir, "project_dependencies_copied.txt"));
            file.Write(dependenciesCopied);
            file.Close();
        }

        public override bool IsNextButtonEnabled()
        {
            return allErrorsSolved;
        }

        public override bool Skip()
        {
            // The page is skipped when the project has no Java action documents, so projects
            // without Java code never run the migration.
            return !Wizard.Project.GetDocuments<JavaAction>(false, true).Any();
        }

        protected override bool NextButtonPressed()
        {
            return MigrateJavaLibs();
        }
    }
}
