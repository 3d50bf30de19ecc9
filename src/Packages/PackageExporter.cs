/*
 * Builds .mpk package files from a whole project, a single module or a single document, asking the
 * user at each decision point. The project and module exports first require all documents to be
 * saved and pass shared checks: file-system plugin synchronization, the error list, and generated
 * Java files. The module export also checks for references to other modules and offers a dialog
 * for extra dependency files. Each path then gathers file paths relative to the project directory
 * and hands them, with a project object, to a Packager, whose Export writes the package. Declining
 * any check or dialog ends the export before a Packager is created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Dependencies;
using Zenranix.Modeler.Main.FileSystems;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.Packages
{
    public static class PackageExporter
    {
        static readonly string packageFilter = string.Format("Zenranix Packages (*.{0})|*.{0}", "mpk");

        public static void ExportProject(IProject project)
        {
            if (!ModelerGui.Instance.CheckAllDocumentsSaved())
                return;

            ReadOnlyList<JavaFile> javaFiles = ProjectUtil.CollectJavaFiles(project);
            if (!CheckPrerequisites(project, javaFiles, "project"))
                return;

            string fileName = Dialogs.SaveFile("Create Project Package", packageFilter, GetSuggestedProjectPackageFilePath(project));
            if (fileName == null)
                return; // user canceled

            string projectDir = project.ProjectDir;

            // Every registered file-system plugin contributes its own project-relative files, and
            // the lists are concatenated without removing duplicates.
            var filePaths = new List<string>();
            foreach (var plugin in FileSystemPluginRegistry.Instance.Plugins)
                filePaths.AddRange(plugin.GetProjectFiles(project));

            var active = project.Settings.ActiveConfiguration;
            // Deployment data is offered only when an active configuration exists and uses the
            // built-in HSQLDB database; with no active configuration the question is skipped.
            if (active != null && active.DatabaseType == DatabaseType.Hsqldb)
            {
                var res = Dialogs.AskQuestion("Do you want to export the built-in deployment database and uploaded files as well?", new[] { "Yes", "No" }, "Yes");
                if (res == "Yes")
                    filePaths.AddRange(DependencyUtil.GetDeploymentDataFiles(projectDir));
            }

            // The project file inside the package is named after the project, so project "Shop"
            // gives Shop.mpr, and the project object itself is what the Packager saves.
            var packager = new Packager(project, fileName, project.Name, projectDir);
            packager.AddFilePaths(filePaths);
            packager.Export("Saving project...");
        }

        static string GetSuggestedProjectPackageFilePath(IProject project)
        {
            // Invalid file-name characters in the project name are replaced before the extension
            // is added, so project "Shop" yields <project dir>\Shop.mpk.
            string defaultFileName = string.Format("{0}.{1}", NameUtil.ReplaceInvalidChars(project.Name, false), "mpk");
            return Path.Combine(project.ProjectDir, defaultFileName);
        }

        public static void ExportModule(IModule module)
        {
            if (!ModelerGui.Instance.CheckAllDocumentsSaved())
                return;

            IProject project = module.GetProject();

            // Only the Java files collected from this module feed the missing-file check and the
            // package contents below.
            ReadOnlyList<JavaFile> javaFiles = GetModuleJavaFiles(module);
            if (!CheckPrerequisites(project, javaFiles, "module"))
                return;

            if (!CheckReferencesToOtherModules(module))
                return;

            string projectDir = project.ProjectDir;

            List<string> extraFiles;
            // Cancelling the dependency dialog ends the export, and this happens before the save
            // dialog is shown.
            if (!AskAboutExtraFiles(module, projectDir, out extraFiles))
                return;

            // The default name is the bare module name plus .mpk, with no directory and no
            // character replacement, unlike the project export.
            string defaultFileName = string.Format("{0}.{1}", module.Name, "mpk");
            string fileName = Dialogs.SaveFile("Export Module To Package", packageFilter, defaultFileName);
            if (fileName == null)
                return; // user cancelled

            // These paths are relative to the project directory; the Packager joins each one with
            // projectDir to find the source and reuses it as the path inside the archive.
            List<string> filePaths = javaFiles.Select(d => d.RelativeFilePath).ToList();
            filePaths.AddRange(extraFiles);

            foreach (var plugin in FileSystemPluginRegistry.Instance.Plugins)
                filePaths.AddRange(plugin.GetModuleFiles(projectDir, module));

            // The package must carry only this module, so a fresh empty project receives a copy of
            // the module made by Replicator, and that clone is what gets saved as the package's
            // project file.
            var projectClone = new Project();

            Dialogs.ProgressDo("Packaging module...",
                () => projectClone.AddModule(Replicator.MakeCopy(module, projectClone), false, false));

            // For module exports the project file inside the package is always project.mpr, and
            // setting ModuleName makes the package XML describe a module.
            var packager = new Packager(projectClone, fileName, "project", projectDir);
            packager.ModuleName = module.Name;
            packager.AddFilePaths(filePaths);
            packager.Export("Saving module...");
        }

        static ReadOnlyList<JavaFile> GetModuleJavaFiles(IModule module)
        {
            var javaFiles = new JavaFiles();
            module.CollectJavaFiles(javaFiles, false);
            return javaFiles.Files;
        }

        public static void ExportDocument(INamedDocument document)
        {
            string defaultFileName = string.Format("{0}.{1}", document.Name, "mpk");
            string fileName = Dialogs.SaveFile("Export " + Description.Type(document) + " To Package", packageFilter, defaultFileName);
            if (fileName == null)
                return; // user cancelled

            // A temporary project holds a module named like the document's own module, containing
            // only a copy of the document, so the package's project file carries just that
            // document.
            var packageProject = new Project();
            var packageModule = new Module(packageProject, document.GetModule().Name);
            var documentClone = Replicator.MakeCopy(document, packageModule);
            packageModule.AddDocument(documentClone, false, false);
            packageProject.AddModule(packageModule, false, false);

            // Source files are still read relative to the real project's directory.
            string projectDir = document.GetModule().GetProject().ProjectDir;

            var packager = new Packager(packageProject, fileName, "project", projectDir);
            packager.ModuleName = packageModule.Name;
            packager.DocumentName = document.Name;
            // For a Java action, its Java source file is placed at the archive root under the
            // fixed name source.java, whatever its path in the project.
            if (document is JavaActions.JavaAction)
            {
                var action = (JavaActions.JavaAction)document;
                packager.AddPackageDirectiveRelative(action.GetRelativeFilePath(), "source.java");
            }
            packager.Export("Saving document...");
        }

        static bool CheckPrerequisites(IProject project, IEnumerable<JavaFile> javaFiles, string what)
        {
            // The checks run in order and stop at the first one that returns false, so later
            // warnings are not shown once one is declined.
            if (!FileSystemPluginRegistry.Synchronize(project))
                return false;

            if (!CheckForErrors())
                return false;

            string projectDir = project.ProjectDir;
            if (!CheckJavaFiles(javaFiles, what, projectDir))
                return false;

            return true;
        }

        static bool CheckForErrors()
        {
            // This only warns: the default button is Cancel, and exporting continues only when the
            // user picks "Continue exporting".
            if (ModelerGui.Instance.MainForm.ErrorListControl.HasErrors())
            {
                var res = Dialogs.AskWarning("The project contains errors. You are recommended to solve these errors before exporting. \r\n\r\nDo you want to continue exporting?", new[] { "Continue exporting", "Cancel" }, "Cancel");
                return res == "Continue exporting";
            }
            else
            {
                return true;
            }
        }

        static bool CheckJavaFiles(IEnumerable<JavaFile> javaFiles, string what, string pluginPath)
        {
            // Each path is joined with the project directory passed as pluginPath; the query is
            // lazy, so Any stops at the first missing file.
            var missingFiles = javaFiles.Where(d => !File.Exists(Path.Combine(pluginPath, d.RelativeFilePath)));

            if (missingFiles.Any())
            {
                string message = "Some Java files, which the " + what + " that you are about to export depends on, are missing. These files are automatically generated by the Modeler when you run your application.\r\n\r\nDo you want to continue exporting this " + what + "?";
                var res = Dialogs.AskWarning(message, new[] { "Continue exporting", "Cancel" }, "Cancel");
                return res == "Continue exporting";
            }
            else
            {
                return true;
            }
        }

        static bool CheckReferencesToOtherModules(IModule module)
        {
            var externalUsages = ModuleUtil.FindExternalUsages(module);
            if (externalUsages.Any())
            {
                var res = Dialogs.AskWarning("The module that you are about to export refers to elements that are defined in other user modules. You are recommended to move or copy these elements into this module before exporting. Otherwise, importing this module into another project might cause error messages.\r\n\r\nFor an overview of the usages of other user modules, right-click this module in the project explorer and select \"Find usages of other user modules\".\r\n\r\nDo you want to continue exporting this module?", new[] { "Continue exporting", "Cancel" }, "Cancel");
                return res == "Continue exporting";
            }
            else
            {
                return true;
            }
        }

        static bool AskAboutExtraFiles(IModule module, string projectDir, out List<string> extraFiles)
        {
            var dependencyCandidates = DependencyUtil.GetDependencyCandidates(projectDir, module);
            // With no candidates there is nothing to choose, so no dialog is shown and an empty
            // list is returned.
            if (dependencyCandidates.Count == 0)
            {
                extraFiles = new List<string>();
                return true;
            }

            var props = new SelectDependenciesProperties(dependencyCandidates);
            using (var form = new FormsForm(props) {Width = 800})
            {
                bool res = form.ShowDialog() == System.Windows.Forms.DialogResult.OK;
                // SelectedFiles is assigned even when the dialog is not confirmed with OK, but the
                // false result makes ExportModule stop before using it.
                extraFiles = props.SelectedFiles;
                return res;
            }
        }
    }
}
