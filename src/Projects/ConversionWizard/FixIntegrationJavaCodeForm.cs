/*
 * A wizard page that rewrites the project's Java sources so that calls to the old web service
 * module API go through the core class instead. The page itself only shows an explanation.
 * Pressing Next runs a one-step progress process that walks every .java file under the project's
 * Java source directory and applies three regex substitutions to each file. The page is skipped
 * when the project has no Java action documents, and its Next button is always enabled.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;
using System.IO;

namespace Zenranix.Modeler.Projects.ConversionWizard
{
    using Zenranix.Modeler.Utility.Forms;
    using Zenranix.Modeler.JavaActions;

    class FixIntegrationJavaCodeForm : ConversionWizardNextForm
    {
        private ConversionWizard wizard;

        public FixIntegrationJavaCodeForm(ConversionWizard wizard) :
            base(wizard)
        {
            this.wizard = wizard;
        }

        public override string Title
        {
            get { return "Java Web Service Calls Conversion"; }
        }

        public override ConversionState ConversionState
        {
            get { return ConversionState.FixIntegrationJavaCode; }
        }

        public override void CollectControls(IGroup grp, WindowsShell.WizardFormSpec controller)
        {
            var text = new[] {
                "In Zenranix 5.1, we have moved the Java API to call web services to the Core class.",
                "We will now update calls to this API in the Java code of your project."
            }.NewlineSeparated();

            grp.AddLabel(text);
            grp.AddLabel("Press 'Next' to apply these changes and continue the conversion wizard.");
        }

        public override bool IsNextButtonEnabled()
        {
            return true;
        }

        public override bool Skip()
        {
            // Returning true skips this page, so any project without Java action documents never
            // sees it and none of its files are touched.
            return !wizard.Project.GetDocuments<JavaAction>(false, true).Any();
        }

        protected override bool NextButtonPressed()
        {
            RunJavaConversion();

            return true;
        }

        private void RunJavaConversion()
        {
            var process = ProcessFactory.CreateProcess("Java Conversion", true);
            // The step ignores the progress info it receives, so it reports no messages and never
            // cancels the process.
            process.AddStep("Repair web service call imports in Java actions", false, info => FixWebServiceCallOccurrences());

            ProgressUtil.Run(process);
        }

        private void FixWebServiceCallOccurrences()
        {
            var sourceDirectory = new DirectoryInfo(Locations.GetJavaSourceDirectory(Wizard.Project, false));
            // If the source directory does not exist there is nothing to rewrite, and the step
            // ends without error.
            if (!sourceDirectory.Exists)
                return;

            // Each file is read, transformed and written back on its own, so the files can be
            // processed in parallel. A file is rewritten even when none of the patterns match.
            Parallel.ForEach(sourceDirectory.GetFiles("*.java", SearchOption.AllDirectories), file =>
            {
                File.WriteAllText(file.FullName, ReplaceWebServiceOccurrences(File.ReadAllText(file.FullName)));
            });
        }

        /// <summary>
        /// The order of the replacements matters. Calls are redirected first, whether written fully
        /// qualified or through the bare imported class name, because the import line that made the
        /// bare name resolve is deleted only afterwards.
        /// </summary>
        private static string ReplaceWebServiceOccurrences(string javaActionContents)
        {
            string ret2 = Regex.Replace(javaActionContents, @"(com\.zenranix\.modules\.webservices\.)?WebserviceModule\.callWebservice\(", "com.zenranix.core.Core.callWebservice(");
            // Only the text of the import statement is removed, so an empty line stays where it
            // was.
            ret2 = Regex.Replace(ret2, @"import com\.zenranix\.modules\.webservices\.WebserviceModule;", "");
            // References to the exception type are moved to its new package, and every other text
            // is left unchanged.
            return Regex.Replace(ret2, @"com\.zenranix\.modules\.webservices\.WebserviceException", "com.zenranix.integration.WebserviceException");
        }
    }
}
