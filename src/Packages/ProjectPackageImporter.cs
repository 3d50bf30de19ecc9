/*
 * Imports a project package, either a local file or an App Store download, into a new project
 * directory and opens it. ImportProject reads the archive and lets ModelerPackageImporter confirm
 * it is a project package. It then asks for target settings through ImportProjectForm unless a
 * form is passed in, and closes the open project. Any file path that would land outside the target
 * directory is rejected, and overwrites must be confirmed. The files are then extracted, followed
 * by the project file under the chosen name, which is opened. If the form asks for an upload, the
 * opened project is uploaded through a process and opened again.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using Ionic.Zip;
using Zenranix.Modeler.AppStoreIntegration;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.VersionControl;
using Zenranix.Modeler.WindowsShell;

namespace Zenranix.Modeler.Packages
{
    [Export(typeof(IAppStoreTypeHandler))]
    public class ProjectPackageImporter : IAppStoreTypeHandler
    {
        public static void ImportProject(string packageFilePath, string projectName, bool isDownloadFromZenranixAppStore, ImportProjectForm formObj = null)
        {
            // True only for an App Store download started without a prepared form; this flag later
            // decides whether the closing info message is shown.
            var forceConvert = formObj == null && isDownloadFromZenranixAppStore;

            ZipFile zipFile;
            if (!PackageImporter.ReadZipFile(packageFilePath, out zipFile))
            {
                return;
            }

            // Disposes the archive on every exit from the import, including the early returns.
            using (zipFile)
            {
                ModelerPackage package = ModelerPackageImporter.ReadPackage(zipFile, PackageType.Project);
                if (package == null)
                {
                    return;
                }

                if (formObj == null)
                {
                    // Uploading is preselected unless experimental features are on and the
                    // settings keep new projects local.
                    formObj = new ImportProjectForm(projectName, isDownloadFromZenranixAppStore)
                    {
                        UploadToTeamServer = !ModelerGui.Instance.IncludeExperimentalFeatures || !ModelerGui.Instance.Settings.NewProjectsLocal
                    };

                    if (!formObj.ShowDialog())
                    {
                        return;
                    }
                }

                // The current project must close before any file is written; if it does not close,
                // the import stops.
                if (!ModelerGui.Instance.CloseProject(false))
                {
                    return;
                }

                string targetDir = formObj.ProjectDirectory;

                // Checked before anything is written, so a package that lists a path such as
                // '..\x' creates no files at all.
                string outsidePath = package.FilePaths.FirstOrDefault(p => !IsInsideDirectory(targetDir, p));
                if (outsidePath != null)
                {
                    Dialogs.Error("Package '" + zipFile.Name + "' contains file '" + outsidePath + "' outside the project directory.");
                    return;
                }

                // check for existing files and confirm overwrite operation (if applicable)
                if (!CheckExistingFiles(package, targetDir))
                {
                    return;
                }

                Directory.CreateDirectory(targetDir);

                Dialogs.ProgressDo("Extracting files...", () => PackageExtracter.Extract(zipFile, package.FilePaths, targetDir));

                // extract the project (.mpr) file and open it (opening might result in the conversion process)
                string projectFileInZip = package.ProjectFilePath;
                // The project file is written under the name entered in the form plus '.mpr', not
                // under its name in the archive.
                if (!ExtractAndLoadProject(zipFile, projectFileInZip, targetDir, formObj.ProjectName + ".mpr", isDownloadFromZenranixAppStore))
                {
                    return;
                }

                string message = "The project has been downloaded from the Zenranix App Store";

                // The upload runs on the project that was just opened, which is then opened again
                // from its file path.
                if (formObj.UploadToTeamServer)
                {
                    IProject project = ModelerGui.Instance.Project;
                    var process = new Process(isDownloadFromZenranixAppStore ? "Download App Store Project" : "Import Project Package", false);
                    ImportState importState = RevImporter.AddImportSteps(process, project, formObj.CreateNewSprintrProject, formObj.ProjectName, formObj.ImportLocation);

                    if (!ProgressUtil.Run(process))
                    {
                        return;
                    }

                    if (!new ProjectOpener().OpenProject(project.FilePath, false))
                    {
                        return;
                    }

                    message = message + " and has been uploaded to the " + importState.ImportLocation.Caption;
                }

                if (forceConvert)
                {
                    Dialogs.Info(message + ".");
                }
            }
        }

        /// <summary>
        /// Resolves relativePath against baseDir and tests it against the full base path with
        /// exactly one trailing separator, so 'C:\proj2\a' does not count as inside 'C:\proj'.
        /// Example: base 'C:\proj' and path '..\other\a.txt' resolve to 'C:\other\a.txt', which
        /// lacks the prefix 'C:\proj\', so the result is false. Case is ignored.
        /// </summary>
        private static bool IsInsideDirectory(string baseDir, string relativePath)
        {
            string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(baseDir, relativePath));
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns true at once when none of the listed files exists yet; otherwise the user's
        /// answer in the overwrite dialog decides.
        /// </summary>
        private static bool CheckExistingFiles(ModelerPackage package, string destinationPath)
        {
            var collidingFilePaths = package.FilePaths.Where(p => File.Exists(Path.Combine(destinationPath, p))).ToList();
            if (!collidingFilePaths.Any())
            {
                return true;
            }
            return OverwriteFilesForm.Show(collidingFilePaths);
        }

        private static bool ExtractAndLoadProject(ZipFile zipFile, string projectFilePathInZip, string projectDir, string projectName, bool forceConvert)
        {
            ZipEntry projectFile = zipFile[projectFilePathInZip];
            if (projectFile == null)
            {
                Dialogs.Error("Package '" + zipFile.Name + "' does not contain Modeler project file '" + projectFilePathInZip + "'.");
                return false;
            }
            string filePath = Path.Combine(projectDir, projectName);
            // File.Create replaces any file of that name, so a project file already in the
            // directory is overwritten.
            using (FileStream destination = File.Create(filePath))
            {
                projectFile.Extract(destination);
            }
            // The flag goes to the opener unchanged; ImportProject passes its App Store flag here,
            // not its local forceConvert value.
            return new ProjectOpener().OpenProject(filePath, forceConvert);
        }

        public AppType HandledType
        {
            get { return AppType.ModelerProjectPackage; }
        }

        /// <summary>
        /// Runs the import with no form and always returns false; the outcome of the import is not
        /// passed back.
        /// </summary>
        public bool Handle(Core.IProject project, HandlerInfo info)
        {
            ImportProject(info.FilePath, (info.Name), true);
            return false;
        }
    }
}
