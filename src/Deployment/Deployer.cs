/*
 * Drives the modeler's deployment actions: cleaning, deploying for Eclipse, running on a local
 * server, and building .mda packages from either the open project or a revision exported from
 * Subversion. Each public action first passes CheckPrerequisites, usually stops the server through
 * the runner, and then has the process factory build a step list. RunProcess executes that list
 * and turns a ProgressException into dialogs. With fast deploy on, a snapshot manager records
 * state after each successful run, so the next run can reload the model in the running server
 * instead of restarting it. Versioned packages temporarily replace the global current project.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.VersionControl;
using SharpSvn;

namespace Zenranix.Modeler.Deployment
{
    /// <summary>
    /// Deployment logic for:
    /// - Eclipse
    /// - Local server
    /// - MDA file
    /// </summary>
    public class Deployer
    {
        /// <summary>
        /// Shown by HandleException for ErrorsInProject failures of non-package processes; package
        /// runs pass their own wording instead.
        /// </summary>
        public const string PROJECT_ERRORS_MESSAGE = "The project cannot be deployed at this time because there are errors. " +
                                              "Please solve the errors listed in the Error List window.";

        /// <summary>
        /// Null unless EnableFastDeploy was set when this deployer was built. While it is null,
        /// updating a running project is impossible and no snapshots are taken.
        /// </summary>
        [CanBeNull]
        public ISnapshotManager SnapshotManager { get; private set; }

        readonly IModelerGui modelerGui;
        readonly IRunner runner;
        readonly IProcessFactory processFactory;
        readonly IProcessRunnerFactory processRunnerFactory;

        /// <summary>
        /// Settings are read once here, so changing EnableFastDeploy only affects a newly built
        /// Deployer. The three snapshots cover configuration, model units and the file system, and
        /// CanUpdateRunningProject later fetches each of them by type.
        /// </summary>
        internal Deployer(IModelerGui modelerGui, IRunner runner, IProcessFactory processFactory, IProcessRunnerFactory processRunnerFactory)
        {
            this.modelerGui = modelerGui;
            this.runner = runner;
            this.processFactory = processFactory;
            this.processRunnerFactory = processRunnerFactory;

            if (modelerGui.Settings.EnableFastDeploy)
            {
                var snapshots = new ISnapshot[]
                                    {
                                        new ConfigurationSnapshot(),
                                        new ModelSnapshot(new Operations.StorageUIAdapter()),
                                        new FileSystemSnapshot(new FileSystemInfoCollector())
                                    };
                SnapshotManager = new SnapshotManager(modelerGui, snapshots);
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure. Each failing check has already shown
        /// its own dialog, so callers just return on false.
        /// </summary>
        bool CheckPrerequisites(IProject project)
        {
            if (!modelerGui.CheckAllDocumentsSaved())
                return false;

            if (!CheckJdkValid(modelerGui))
                return false;

            if (!CheckModelFileWritable(project.MdpFilePath))
                return false;
            
            return true;
        }

        /// <summary>
        /// The JDK home must exist and contain the java executable, and the version must begin with
        /// "7.". Either failure offers the Preferences dialog but still returns false, so the user
        /// has to restart the action after editing.
        /// </summary>
        public static bool CheckJdkValid(IModelerGui modelerGui)
        {
            string jdkPath = Locations.GetJavaHomeDir(modelerGui);
            string javaFilePath = Locations.GetJavaExePath(modelerGui);
            if (string.IsNullOrEmpty(jdkPath) || !Directory.Exists(jdkPath) || !File.Exists(javaFilePath))
            {
                string question = "Java Development Kit (JDK) was not found. This can happen if, during the installation of the Modeler, you install the JDK in a non-standard location. " + 
                    "Please check the JDK directory in the Preferences dialog (Edit > Preferences).";
                ShowEditPreferencesDialog(question);
                return false;
            }

            string jdkVersion = GetJdkVersion(jdkPath, javaFilePath);

            // With the forms GetJdkVersion produces, "7.0_80" passes, while "17.0.21" fails, as
            // does an empty string from a missing release file or a missing JAVA_VERSION line.
            if (!jdkVersion.StartsWith("7."))
            {
                string question = "The required Java Development Kit (JDK) version is 1.7. Please check the JDK directory in the Preferences dialog (Edit > Preferences).";
                ShowEditPreferencesDialog(question);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The product version of java.exe on Windows. Elsewhere the launcher has no version
        /// resource, so JAVA_VERSION of the JDK's release file is read, in the same form: "1.7.0_80"
        /// gives "7.0_80", "17.0.21" stays.
        /// </summary>
        private static string GetJdkVersion(string jdkPath, string javaFilePath)
        {
            // A backslash directory separator is taken to mean Windows, where java.exe carries a
            // version resource.
            if (Path.DirectorySeparatorChar == '\\')
                return FileVersionInfo.GetVersionInfo(javaFilePath).ProductVersion;

            string releaseFile = Path.Combine(jdkPath, "release");
            // Only the first JAVA_VERSION= line counts, and surrounding double quotes are trimmed
            // from its value.
            string line = File.Exists(releaseFile) ? File.ReadAllLines(releaseFile).FirstOrDefault(l => l.StartsWith("JAVA_VERSION=")) : null;
            string version = line == null ? "" : line.Substring("JAVA_VERSION=".Length).Trim('"');
            return version.StartsWith("1.") ? version.Substring(2) : version;
        }

        /// <summary>
        /// Only the "Edit preferences" answer opens the modal Preferences form; the caller reports
        /// failure either way.
        /// </summary>
        private static void ShowEditPreferencesDialog(string question)
        {
            if (Dialogs.AskInfo(question, new List<string>{"Edit preferences", "Cancel"}, "Edit preferences") == "Edit preferences")
            {
                new PreferencesForm().ShowDialog();
            }
        }

        /// <summary>
        /// A missing project file counts as writable. An existing one is opened for writing and
        /// closed at once, without changing its contents. This fails if another program holds the
        /// file or it is read-only, and each case gets its own message.
        /// </summary>
        static bool CheckModelFileWritable(string mdpFileName)
        {
            if (File.Exists(mdpFileName))
            {
                try
                {
                    FileStream fileStream = File.OpenWrite(mdpFileName);
                    fileStream.Close();
                }
                catch (IOException iex)
                {
                    Dialogs.Info(string.Format("Failed to write to the project file '{0}'. It is probably in use by another program.", mdpFileName), iex.ToString());
                    return false;
                }
                catch (UnauthorizedAccessException uex)
                {
                    Dialogs.Info(string.Format("Failed to write to the project file '{0}'. It is probably read-only or access is denied.", mdpFileName), uex.ToString());
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the process runner's result. A ProgressException is unwrapped, reported and
        /// turned into false; any other exception reaches the caller. isPackage only selects the
        /// wording for project errors.
        /// </summary>
        bool RunProcess(IProcess process, string what, bool isPackage)
        {
            try
            {
                IProcessRunner processRunner = processRunnerFactory.Create(process);

                return processRunner.Run();
            }
            catch (ProgressException pex)
            {
                string projectErrorsMessage = isPackage ? "Cannot create deployment package because the project contains errors." : PROJECT_ERRORS_MESSAGE;
                HandleException(pex.InnerException, what, projectErrorsMessage);
            }

            return false;
        }

        /// <summary>
        /// A DeploymentException for project errors shows the caller's text. Any other
        /// DeploymentException shows its message, adding Details when present. Any other exception
        /// shows "An error occurred while {what}", e.g. what = "running the project", with the full
        /// exception text as details.
        /// </summary>
        internal static void HandleException(Exception exception, string what, string projectErrorsMessage)
        {
            if (exception is DeploymentException)
            {
                var d = (DeploymentException)exception;
                if (d.ErrorType == DeploymentErrorType.ErrorsInProject)
                {
                    Dialogs.Info(projectErrorsMessage);
                    return;
                }

                if (string.IsNullOrEmpty(d.Details))
                {
                    Dialogs.Error(exception.Message);
                    return;
                }

                Dialogs.Error(string.Format("{0} See details for more information.", exception.Message), d.Details);
                return;
            }

            Dialogs.Error(string.Format("An error occurred while {0}. Error message: {1}", what, exception.Message), exception.ToString());
        }
        
        public void Clean(IProject project)
        {
            if (!CheckPrerequisites(project))
                return;

            // A false from runner.Stop means the user kept the server running or stopping failed,
            // and the action ends before any steps are built.
            if (!runner.Stop())
                return;

            IProcess process = processFactory.CreateWithExceptionHandling("Clean Deployment Directory", false);
            processFactory.CreateProcessBuilder(project, Locations.GetJavaHomeDir(modelerGui), Locations.GetJavaExePath(modelerGui), false).
                AddCleanSteps(process);

            RunProcess(process, "cleaning the deployment directory", false);
        }

        /// <summary>
        /// Same order as Clean. The success message appears only when the process returned true and
        /// the caller asked for it; RunProcess has already reported any failure.
        /// </summary>
        public void Deploy(IProject project, bool showSuccessDialog)
        {
            if (!CheckPrerequisites(project))
                return;

            if (!runner.Stop())
                return;

            IProcess process = processFactory.CreateWithExceptionHandling("Deploy for Eclipse", allowCancel:true);
            processFactory.CreateProcessBuilder(project, Locations.GetJavaHomeDir(modelerGui), Locations.GetJavaExePath(modelerGui), false).
                AddDeploySteps(process);
            
            bool result = RunProcess(process, "deploying for Eclipse", false);

            if (result)
            {
                if (showSuccessDialog)
                {
                    Dialogs.Info("Project successfully deployed.");
                }
            }
        }

        /// <summary>
        /// Run checks prerequisites first; RunWithoutCheck serves callers that have already done
        /// so.
        /// </summary>
        public void Run(IProject project)
        {
            if (!CheckPrerequisites(project))
                return;

            RunWithoutCheck(project);
        }

        internal void RunWithoutCheck(IProject project)
        {
            // Decided before anything is stopped. When the changes allow an update, the server
            // keeps running and the run steps are built with the update flag; otherwise the server
            // is stopped first.
            bool updateRunningProject = CanUpdateRunningProject(project);

            if (!updateRunningProject)
            {
                if (!runner.Stop())
                    return;
            }

            IProcess process = processFactory.CreateWithExceptionHandling(updateRunningProject ? "Update Running Project" : "Run Project", allowCancel:true);
            IDeploymentProcessBuilder builder = processFactory.CreateProcessBuilder(project, Locations.GetJavaHomeDir(modelerGui), Locations.GetJavaExePath(modelerGui), updateRunningProject);
            builder.AddRunSteps(process);

            bool result = RunProcess(process, "running the project", false);

            // With the update flag, runner.Start reloads the model; without it, runner.Start
            // launches a fresh server.
            if (result)
                runner.Start(project, updateRunningProject);

            // A snapshot is taken only when the process succeeded and the server is up afterwards,
            // so it becomes the baseline for the next run. A failed start takes no snapshot.
            if(SnapshotManager != null && result && runner.Running)
                Dialogs.ProgressDo(true, true, SnapshotManager.TakeSnapshot);
        }

        /// <summary>
        /// Requires fast deploy and a running server. Changes are calculated under a progress
        /// dialog, and a false from ProgressDo or CalculateChanges means a full restart. An update
        /// is allowed only when no file changed, the configuration is unchanged and every changed
        /// model unit permits it. For example, editing one such document gives true, but touching
        /// any file as well gives false.
        /// </summary>
        private bool CanUpdateRunningProject(IProject project)
        {
            if (SnapshotManager == null || !runner.Running)
                return false;

            bool calculateSucceeded = false;
            if (!Dialogs.ProgressDo(true, true, info =>
                {
                    calculateSucceeded = SnapshotManager.CalculateChanges(info);
                }))
                return false;

            if (!calculateSucceeded)
                return false;

            var allUnits = RevUtil.BuildUnitDictionary(project);

            bool noFileChanges = !SnapshotManager.GetSnapshot<IFileSystemSnapshot>().Changes.Any();
            // All over an empty change list is true, so a run with no model changes still
            // qualifies when files and configuration are unchanged.
            bool modelChangesOnlyWSDLProxies = SnapshotManager.GetSnapshot<IModelSnapshot>().Changes.All(guid => IsUpdateableDocument(allUnits, guid));;
            bool configurationUnchanged = !SnapshotManager.GetSnapshot<IConfigurationSnapshot>().ConfigurationChanged;
            
            return noFileChanges && modelChangesOnlyWSDLProxies && configurationUnchanged;
        }

        /// <summary>
        /// A GUID missing from the project's unit dictionary blocks the update, and so does any
        /// unit that is not an IDocument.
        /// </summary>
        private static bool IsUpdateableDocument(Dictionary<Guid, IStorageUnit> allUnits, Guid guid)
        {
            if (!allUnits.ContainsKey(guid))
                return false;

            IDocument document = allUnits[guid] as IDocument;
            return document != null && document.AllowUpdateRunningProject;
        }

        /// <summary>
        /// Order is prerequisites, server stop, security warning, then the package form, and
        /// declining at any step ends the action. The form receives CheckRevisionForCurrentModeler
        /// to vet chosen revisions. A versioned package is built from the chosen branch and
        /// revision in the project's repository and tagged with the new version. Otherwise the open
        /// project is packaged as it stands.
        /// </summary>
        public void CreateDeploymentArchive(IProject project)
        {
            if (!CheckPrerequisites(project))
                return;

            if (!runner.Stop())
                return;

            if (!CheckAskSecurity(project))
                return;
            
            var form = new CreateMdaForm(project, CheckRevisionForCurrentModeler);
            if (!form.ShowDialog())
                return;
                
            if (form.Versioned)
            {
                CreateVersionedMda(new RevLocation(project.RevLocation.Repository, form.Branch), form.Revision, form.NewVersion.ToString(), form.Description, form.MdaFilePath);
                return;
            }
            
            CreateDeploymentArchive(project, form.MdaFilePath);
        }

        /// <summary>
        /// Experimental features skip this check, and a revision without metadata is accepted. A
        /// revision whose recorded modeler version differs from the running one is refused with a
        /// message.
        /// </summary>
        static bool CheckRevisionForCurrentModeler(RevLogItem logItem)
        {
            if (ModelerGui.Instance.IncludeExperimentalFeatures)
                return true;

            if (logItem.Metadata != null && logItem.Metadata.ModelerVersion != ModelerVersion.GetVersionText())
            {
                Dialogs.Info("The selected revision was created with another Modeler version (" + logItem.Metadata.ModelerVersion + "). Please use that Modeler version to create the deployment package.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Built from the project name, an underscore, local time to the minute and ".mda", so two
        /// calls within the same minute give the same name.
        /// </summary>
        public static string GetUnversionedMdaFileName(IProject project)
        {
            return project.Name + "_" + DateTime.Now.ToString("yyyyMMdd_HHmm") + ".mda";
        }
        /// <summary>
        /// The || short-circuits, so the warning appears only when the level is not
        /// CheckEverything. Answering no cancels packaging.
        /// </summary>
        static bool CheckAskSecurity(IProject project)
        {
            return project.Security.SecurityLevel == SecurityLevel.CheckEverything ||
                   Dialogs.AskWarning("The security level of your project is not set to 'Production'. " +
                                      "This will prevent your project from running in production mode. " +
                                      "Are you sure you want to continue?");
        }

        /// <summary>
        /// Exports and loads the revision into a temporary directory and makes it the global
        /// current project. The package steps and the tag step then run against it, and afterwards
        /// its directory is deleted. The finally block restores the previous project on every exit,
        /// including the early return when loading fails. The success message comes only after that
        /// restore.
        /// </summary>
        private void CreateVersionedMda(RevLocation location, RevLogItem revision, string versionName, string description, string mdaFilePath)
        {
            IProject oldProject = ModelerGui.Instance.Project;
            bool result = false;
            try
            {
                IProject project = ExportAndLoadProject(location, revision, versionName, description);
                if (project == null)
                    return;

                ModelerGui.Instance.Project = project;

                // The exported project gets a new server configuration named "Dummy". Its active
                // language is the one whose code equals the default language code, or null if none
                // matches.
                project.Settings.ActiveConfiguration = new ServerConfiguration(project.Settings, "Dummy");
                project.Settings.ActiveLanguage = project.Settings.Languages.FirstOrDefault(l => l.Code == project.Settings.DefaultLanguageCode);
                
                IProcess process = processFactory.CreateWithExceptionHandling("Create Deployment Package", true);
                processFactory.CreateProcessBuilder(project, Locations.GetJavaHomeDir(modelerGui), Locations.GetJavaExePath(modelerGui), false).
                    AddPackageSteps(process, mdaFilePath);
                
                // Appended after the package steps, so tagging is the process's last step.
                AddTagVersionStep(process, location, revision, versionName, description);

                result = RunProcess(process, "creating a deployment package", true);
                // Cleanup runs after the process regardless of its result.
                Dialogs.ProgressDo("Cleaning up...", () => FileSystemUtil.DeleteFileSystemInfo(new DirectoryInfo(project.ProjectDir)));
            }
            finally
            {
                ModelerGui.Instance.Project = oldProject;
            }

            if (result)
            {
                Dialogs.Info("Successfully created deployment package at " + mdaFilePath + ".");
            }
        }

        /// <summary>
        /// The step marks the progress as cancelled when tagging was cancelled or when
        /// ShowErrorDialog returned true for its result.
        /// </summary>
        static void AddTagVersionStep(IProcess process, RevLocation location, RevLogItem sourceLogItem, string tagName, string description)
        {
            process.AddStep("Create version tag", false,
                            info =>
                            {
                                info.ReportMessage("Creating version tag...");
                                var result = SvnUtil.Tag(location, sourceLogItem, tagName, description);
                                if (result.Cancelled || ResultUtil.ShowErrorDialog(result))
                                    info.Cancelled = true;
                            });
        }

        /// <summary>
        /// Two steps run in one process and share tempDir: the first sets it and the second reads
        /// it, so their order matters. The method returns null whenever export, the project-file
        /// check, the version check or loading fails or is cancelled. Only a full load sets the
        /// model version and description.
        /// </summary>
        private IProject ExportAndLoadProject(RevLocation location, RevLogItem revision, string modelVersion, string modelDescription)
        {
            IProject result = null;

            IProcess process = processFactory.CreateWithExceptionHandling("Download Project from Team Server", true);
            string tempDir = "";

            process.AddStep("Download project from Team Server", false,
                            info =>
                            {
                                info.ReportMessage("Downloading project from Team Server...");

                                // GetTempFileName creates an empty file with a unique name.
                                // Deleting that file leaves a free path into which the export
                                // writes the project.
                                tempDir = Path.GetTempFileName();
                                File.Delete(tempDir);

                                var result2 = SvnUtil.Export(location, revision.Revision, tempDir);
                                if (result2.Cancelled || ResultUtil.ShowErrorDialog(result2))
                                    info.Cancelled = true;
                            });

            process.AddStep("Load project", true,
                            info =>
                            {
                                info.ReportMessage("Loading project...");

                                string[] mprs = Directory.GetFiles(tempDir, "*.mpr");
                                // The export root must hold exactly one .mpr file; none or several
                                // show a message and leave the result null.
                                if (mprs.Length != 1)
                                {
                                    Dialogs.Info(string.Format("There is {0} project file (*.mpr) in the root of the project directory.", mprs.Length == 0 ? "no" : "more than one"));
                                    return;
                                }

                                string projectFilePath = mprs[0];
                                if (!ModelerGui.Instance.IncludeExperimentalFeatures && !CheckModelerVersion(projectFilePath))
                                {
                                    return;
                                }

                                var loadResult = Operations.Loader30.DoLoad(info, projectFilePath);

                                switch (loadResult.Status)
                                {
                                    case Operations.LoadResultStatus.Cancelled:
                                        return;
                                    case Operations.LoadResultStatus.Error:
                                        Dialogs.Info("An error occurred while reading the project file.", loadResult.ErrorMessage);
                                        return;
                                }
                                // Reached only after a successful load, because the Cancelled and
                                // Error statuses both return earlier.
                                result = loadResult.Project;
                                result.FilePath = projectFilePath;
                                result.ModelVersion = modelVersion;
                                result.ModelDescription = modelDescription;
                            });
            
            ProgressUtil.Run(process);

            return result;
        }

        /// <summary>
        /// Reads the file's stored metadata and compares its product version with the running
        /// modeler's version text. A mismatch, or a StorageException while reading, shows a message
        /// and returns false.
        /// </summary>
        private static bool CheckModelerVersion(string projectFilePath)
        {
            try
            {
                Metadata metadata = null;
                Database.Do(projectFilePath, false, delegate(Database db) {return metadata = db.RetrieveMetadata();});
                if (metadata.ProductVersion != ModelerVersion.GetVersionText())
                {
                    Dialogs.Info("The project file was created with a different version of the Modeler (" + metadata.ProductVersion + "). Please use that Modeler version to create the deployment package.");
                    return false;
                }
            }
            catch (StorageException)
            {
                Dialogs.Info("The Modeler version of the project file could not be determined.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// The unversioned path packages the project as it is currently open, after the public
        /// overload's checks.
        /// </summary>
        void CreateDeploymentArchive(IProject project, string mdaFilePath)
        {
            IProcess process = processFactory.CreateWithExceptionHandling("Create Deployment Package", true);
            processFactory.CreateProcessBuilder(project, Locations.GetJavaHomeDir(modelerGui), Locations.GetJavaExePath(modelerGui), false).
                AddPackageSteps(process, mdaFilePath);

            bool result = RunProcess(process, "creating a deployment package", true);

            if (result)
            {
                Dialogs.Info("Successfully created deployment package at " + mdaFilePath + ".");
            }
        }

        /// <summary>
        /// Lists only the direct entries of a directory, not its subtree, as snapshot records. Each
        /// record holds a directory flag, the name, the full path and the last write time.
        /// </summary>
        private class FileSystemInfoCollector : IFileSystemInfoCollector
        {
            public IList<FileSystemSnapshotInfo> GetFileSystemInfos(string path)
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(path);
                return directoryInfo.GetFileSystemInfos().Select(Convert).ToList();
            }

            private FileSystemSnapshotInfo Convert(FileSystemInfo info)
            {
                return new FileSystemSnapshotInfo((info is DirectoryInfo), info.Name, info.FullName, info.LastWriteTime);
            }
        }
    }
}
