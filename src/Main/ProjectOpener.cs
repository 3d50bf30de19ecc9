/*
 * Opens Modeler projects from a local path, a recent-projects entry, a team server project guid or
 * an app store id. A path-based open first closes the current project and takes a file lock. It
 * then runs one cancellable progress process whose steps run in the order they were added: version
 * check, working-copy upgrade, base-file update, load, conversion, an optional sprint lookup and a
 * file-system sync. All steps share one OpenProjectState: earlier steps fill Metadata and
 * LoadResult for later ones, and any step stops the run by setting info.Cancelled. The lock is
 * released when opening fails, and IsValidProject decides whether a recent entry is offered for
 * removal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Main.FileSystems;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Packages;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.VersionControl;

namespace Zenranix.Modeler.Main
{
	internal class ProjectOpener : IProjectOpener
	{
		/// <summary>
		/// Discards the validity flag, so callers learn only whether the project opened.
		/// </summary>
		public bool OpenProject(string projectFilePath, bool forceConvert = false)
		{
			bool isValidProject;
			return OpenProject(projectFilePath, out isValidProject, forceConvert);
		}

		/// <summary>
		/// Returns false when the user is not signed in or the guid is not in the refreshed list.
		/// Once the project is found it returns true, even if the user later cancels the open
		/// dialog.
		/// </summary>
		public bool OpenTeamServerProject(string projectGuid)
		{
			if (!ModelerGui.Instance.MxIDConnector.EnsureSignedIn(true))
				return false;

			var sprintrConnector = ModelerGui.Instance.SprintrConnector;
			// Refreshes the list first so that a project absent from the cached list can still be
			// matched by its guid.
			sprintrConnector.RefreshProjects(true);

			var project = sprintrConnector.Projects.FirstOrDefault(p => p.ProjectID == projectGuid);
			if (project == null)
				return false;

			OpenProject(project);
			return true;
		}

		public void OpenAppStoreProject(string appStoreAppId)
		{
			ProjectCreator.CreateExampleProject(appStoreAppId);
		}

		public void OpenProject(ISprintrProject sprintrProject = null)
		{
			// The current project is closed only after the dialog returns OK, so cancelling the
			// dialog leaves it open.
			var form = new OpenProjectForm(sprintrProject);
			using (var formsForm = new FormsForm(form))
			{
				if (formsForm.ShowDialog() != DialogResult.OK)
					return;
			}

			// A false result, such as a cancelled save prompt, aborts before anything is opened.
			if (!ModelerGui.Instance.CloseProject(false))
				return;

			switch (form.OpenProjectType)
			{
				case OpenProjectType.Local:
					// The extension check is case-insensitive, so "App.MPK" is also imported as a
					// package, under the name "App".
					if ((Path.GetExtension(form.LocalProjectFilePath) ?? "").ToLowerInvariant() == ".mpk")
						ProjectPackageImporter.ImportProject(form.LocalProjectFilePath, Path.GetFileNameWithoutExtension(form.LocalProjectFilePath), false, null);
					else
						OpenProject(form.LocalProjectFilePath);
					break;

				case OpenProjectType.SprintrCheckout:
					RevCheckouter.DoCheckout(form.SprintrRevLocation, form.SprintrProjectDirectory);
					break;

				case OpenProjectType.SprintrImport:
					ProjectCreator.NewProject(form.sprintrProject, true);
					break;

				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private static bool OpenProject(string projectFilePath, out bool isValidProject, bool forceConvert)
		{
			isValidProject = false;

			// isValidProject stays false here, so OpenRecentProject offers to drop the entry.
			if (!File.Exists(projectFilePath))
			{
				Dialogs.Error("The file " + projectFilePath + " does not exist.");
				return false;
			}

			if (!ModelerGui.Instance.CloseProject(false))
			{
				isValidProject = true; // don't remove recent project because it's just the user cancelling a save dialog, not an error situation
				return false;
			}

			// When the lock is not acquired, the user may still proceed. This call then never
			// releases a lock it does not hold.
			bool lockAcquired = FileLocker.AcquireLock(projectFilePath);
			if (!lockAcquired)
			{
				string message = "It seems that the project file located at '" + projectFilePath + "' is already open in another instance of the Modeler. Opening a project more than once is not supported.\r\n\r\nDo you want to open the project anyway?";
				if (Dialogs.AskWarning(message, new[] { "Open anyway", "Cancel" }, "Cancel") != "Open anyway")
				{
					isValidProject = true; // project file may not exist anymore, should not remove from recent projects list
					return false;
				}
			}

			var success = false;
			var state = new OpenProjectState(projectFilePath, forceConvert);

			try
			{
				success = DoOpenProject(state);
				// Copied only when DoOpenProject returns normally; if it throws, the flag stays
				// false.
				isValidProject = state.IsValidProject;
			}
			finally
			{
				// On failure, including an exception, the lock is released. On success it stays
				// held for as long as the project is open.
				if (!success)
				{
					if (lockAcquired)
						FileLocker.ReleaseLock(state.ProjectFilePath);
				}
			}

			return success;
		}

		private static bool DoOpenProject(OpenProjectState state)
		{
			// Steps depend on their order: conversion reads Metadata from the version check and
			// LoadResult from the load step.
			var process = new Process("Open Project", true);

			AddCheckProjectVersionStep(process, state);
			AddUpgradeToSvn17Step(process, state);
			AddConvertProjectBaseFileStep(process, state);
			AddLoadProjectStep(process, state);
			AddConvertProjectStep(process, state);

			if (ModelerGui.Instance.MxIDConnector.IsUserSignedIn)
				AddRetrieveCurrentSprintStep(process, state);

			// The project is passed as a lambda because LoadResult is empty until the load step
			// has run.
			PluginBase<FileSystemPluginRegistry>.Instance.AddSynchronizeStep(process, () => state.LoadResult.Project, false);

			var success = ProgressUtil.Run(process);
			// The Modeler switches to the loaded project only when every step completed without
			// cancellation.
			if (success)
				ModelerGui.Instance.SetProject(state.LoadResult.Project);

			return success;
		}

		private static void AddConvertProjectBaseFileStep(Process process, OpenProjectState state)
		{
			// Applies only to versioned files. If the cached base file cannot be brought up to
			// date, the open stops, and the message is skipped when the user cancelled.
			process.AddStep("Update original project file", true, info =>
			{
				info.ReportMessage("Updating original project file...");
				if (!SvnUtil.IsVersioned(state.ProjectFilePath))
					return;

				var revCache = new RevProjectBaseFileCache(state.ProjectFilePath);
				if (revCache.EnsureUpToDate(info))
					return;

				if (!info.Cancelled)
					Dialogs.Info(String.Format("The project located at {0} cannot be opened, because the version of the original project file is not supported by this Modeler. Please commit the project first using the Modeler that you last opened it with.", state.ProjectFilePath));

				info.Cancelled = true;
			});
		}

		private static void AddUpgradeToSvn17Step(Process process, OpenProjectState state)
		{
			process.AddStep("Upgrade working copy", false, info =>
			{
				info.ReportMessage("Upgrading working copy...");
				var directoryPath = Path.GetDirectoryName(state.ProjectFilePath);
				var format = SvnUtil.GetWorkingCopyFormat(directoryPath);
				// Only the Svn16 working-copy format is upgraded. Declining the prompt or an
				// upgrade error cancels the whole open.
				if (format != SvnWorkingCopyFormat.Svn16)
					return;

				if (!Dialogs.AskConfirmation("Zenranix Business Modeler 4.1 and newer use Subversion 1.7. Your working copy needs to be upgraded to the format used by Subversion 1.7 to continue working. If you use TortoiseSVN, you will need to upgrade it to version 1.7.x as well."))
				{
					info.Cancelled = true;
					return;
				}

				var result = SvnUtil.Upgrade(directoryPath);
				var hasError = ResultUtil.ShowErrorDialog(result);
				if (hasError)
					info.Cancelled = true;
			});
		}

		private static void AddCheckProjectVersionStep(Process process, OpenProjectState state)
		{
			process.AddStep("Check project version", false, info =>
			{
				info.ReportMessage("Checking project version...");

				var result = MetadataUtil.RetrieveMetadata(state.ProjectFilePath);
				if (ResultUtil.ShowErrorDialog(result))
				{
					info.Cancelled = true;
					return;
				}

				// Stored for the conversion step, which compares its schema flag and product
				// version.
				state.Metadata = result.Value;

				if (!WarnAboutDevelopmentVersions(state.Metadata))
				{
					// Declining the warning is a user choice, so the recent entry is kept. A
					// version-check failure below leaves the flag false.
					state.IsValidProject = true;
					info.Cancelled = true;
					return;
				}

				var productVersionResult = ModelerVersion.CheckProjectVersion(state.Metadata.ProductVersion);
				if (productVersionResult.Failed)
				{
					Dialogs.Error("The project located at " + state.ProjectFilePath + " could not be opened, because " + productVersionResult.ErrorMessage);
					info.Cancelled = true;
					return;
				}
			});
		}

		/// <summary>
		/// Returns false only when the user declines a warning; an identical schema skips all
		/// warnings. The project's version is checked before the running Modeler's own.
		/// </summary>
		private static bool WarnAboutDevelopmentVersions(Metadata metadata)
		{
			if (metadata.IsSchemaIdentical)
				return true;

			if (ModelerVersion.IsDevelopmentVersion(metadata.ProductVersion))
			{
				// opening a development version project in any version, may not be a proper project
				if (Dialogs.AskWarning("The project that you are opening was created with unofficial version " + metadata.ProductVersion + " of the Modeler. If you convert the project, some data might be lost. Are you sure you wish to proceed?", new[] { "Proceed", "Cancel" }, "Cancel") != "Proceed")
					return false;
			}
			else if (ModelerVersion.IsDevelopmentVersion())
			{
				// opening a new version project in an old development version, also not ok
				if (Dialogs.AskWarning("This is a development build of the Modeler. The project that you are opening was created with version " + metadata.ProductVersion + " of the Modeler. If you convert the project, some data might be lost. Are you sure you wish to proceed?", new[] { "Proceed", "Cancel" }, "Cancel") != "Proceed")
					return false;
			}

			return true;
		}

		private static void AddLoadProjectStep(Process process, OpenProjectState state)
		{
			process.AddStep("Load project", true, info =>
			{
				info.ReportMessage("Loading project...");

				state.LoadResult = Loader30.DoLoad(info, state.ProjectFilePath);
				if (state.LoadResult.Status == LoadResultStatus.Cancelled)
				{
					// A cancelled load still counts as a valid project. A load error leaves the
					// flag false so the recent entry can be removed.
					state.IsValidProject = true;
					info.Cancelled = true;
					return;
				}

				if (state.LoadResult.Status == LoadResultStatus.Error)
				{
					Dialogs.Error("Opening the project located at " + state.ProjectFilePath + " failed.", state.LoadResult.ErrorMessage);
					info.Cancelled = true;
					return;
				}

				// Later steps and any save use the opened path unless Save As replaces it.
				state.LoadResult.Project.FilePath = state.ProjectFilePath;
				state.IsValidProject = true;
			});
		}

		private static void AddConvertProjectStep(Process process, OpenProjectState state)
		{
			process.AddStep("Convert project", true, info =>
			{
				info.ReportMessage("Converting project...");

				// The product version is also compared, so a project with an identical schema but
				// different version text is still converted and saved.
				bool needToConvert = !state.Metadata.IsSchemaIdentical || state.LoadResult.ConversionNeeded || state.Metadata.ProductVersion != ModelerVersion.GetVersionText();
				if (!needToConvert)
					return;

				var success = ConvertProject(info, state);
				if (!success)
					info.Cancelled = true;
			});
		}

		private static bool ConvertProject(IProgressInfo info, OpenProjectState state)
		{
			// ForceConvert skips the question and always overwrites the original file.
			if (state.ForceConvert)
				return ConvertInPlace(info, state);

			var answers = new List<string> { "Convert in-place" };
			// "Save as..." is offered only for unversioned files; versioned projects can only
			// convert in place or cancel.
			if (!SvnUtil.IsVersioned(state.ProjectFilePath))
				answers.Add("Save as...");
			answers.Add("Cancel");

			string answer = Dialogs.AskWarning("The project file was created with version " + state.Metadata.ProductVersion + " of the Modeler. Do you want to convert it?", answers, "Save as...");

			switch (answer)
			{
				case "Convert in-place":
					return ConvertInPlace(info, state);
				case "Save as...":
					return SaveAs(info, state);
				default:
					// Cancel or any unlisted answer returns false, which cancels the open.
					return false;
			}
		}

		private static bool ConvertInPlace(IProgressInfo info, OpenProjectState state)
		{
			// Save conversion result under original file name
			var filePath = state.ProjectFilePath;
			// For example, "C:\p\App.mpr" is backed up to "C:\p\App.mpr.bak", replacing any
			// earlier backup.
			var backupFilePath = filePath + ".bak";

			var success = TryBackupProjectFile(filePath, backupFilePath);
			// If the backup fails, the original file is left untouched.
			if (!success)
				return false;

			var saveResult = Saver.DoSave(state.LoadResult.Project, filePath, info);
			if (!saveResult.Successful)
				Dialogs.Error("An error occurred while converting the project file at " + filePath + ". A backup of the original project file is available at " + backupFilePath + ".", saveResult.Exception.ToString());

			return saveResult.Successful;
		}

		private static bool TryBackupProjectFile(string projectFilePath, string backupFilePath)
		{
			try
			{
				File.Copy(projectFilePath, backupFilePath, overwrite: true);
			}
			catch (Exception e)
			{
				Dialogs.Error("An error occurred while backing up the project file.", e.ToString());
				return false;
			}

			return true;
		}

		private static bool SaveAs(IProgressInfo info, OpenProjectState state)
		{
			string filePath = ShowSaveProjectDialog("Save Project", "converted", state.ProjectFilePath);
			if (filePath == null)
				return false;

			// The lock moves from the original file to the new one before saving, because the new
			// file becomes the open project.
			FileLocker.ReleaseLock(state.ProjectFilePath);
			FileLocker.AcquireLock(filePath);

			var result = Saver.DoSave(state.LoadResult.Project, filePath, info);
			if (ResultUtil.ShowErrorDialog(result))
				return false;

			// From here on the open project points at the new file, and the original stays
			// unconverted.
			state.LoadResult.Project.FilePath = filePath;
			return true;
		}

		private static string ShowSaveProjectDialog(string title, string suffix, string originalFilePath)
		{
			// For example, "C:\p\App.mpr" with suffix "converted" proposes "C:\p\App -
			// converted.mpr".
			var initialFileName = Path.Combine(Path.GetDirectoryName(originalFilePath) ?? "", Path.GetFileNameWithoutExtension(originalFilePath) ?? "") + " - " + suffix + ".mpr";
			while (true)
			{
				string filePath = Dialogs.SaveFile(title, "Zenranix Project Files (*.mpr)|*.mpr", initialFileName);
				// The loop repeats only when the chosen path string equals the original; any other
				// value, including null, is returned.
				if (filePath != originalFilePath)
					return filePath;

				Dialogs.Error("Overwriting the original project file is not allowed.");
			}
		}

		private static void AddRetrieveCurrentSprintStep(Process process, OpenProjectState state)
		{
			process.AddStep("Retrieve current sprint", false, info =>
			{
				info.ReportMessage("Retrieving current sprint...");

				// Projects without a Sprintr revision location are skipped. A failed sprint lookup
				// leaves Sprint unset and does not cancel the open.
				IRevLocation revLocation = RevLocation.FromProjectFilePath(state.ProjectFilePath);
				if (revLocation == null || !RevLocationUtil.IsSprintrProject(revLocation))
					return;

				var projectId = RevLocationUtil.GetSprintrProject(revLocation).ProjectID;
				var sprint = ModelerGui.Instance.SprintrConnector.GetCurrentSprint(projectId);
				if (sprint.Successful)
					state.LoadResult.Project.Sprint = sprint.Value;
			});
		}

		public void OpenRecentProject(string projectFilePath)
		{
			bool isValidProject;
			OpenProject(projectFilePath, out isValidProject, false);
			// Removal is offered only when opening failed for a reason other than a user choice,
			// such as a missing file or a load error.
			if (!isValidProject)
			{
				var result = Dialogs.AskQuestion("Do you want to remove the project from the list of recent projects?", new[] { "Yes", "No" }, "No");
				if (result == "Yes")
					ModelerGui.Instance.Settings.RemoveRecentProject(projectFilePath);
			}
		}
	}

	/// <summary>
	/// Mutable state shared by the step lambdas of a single open. ProjectFilePath and ForceConvert
	/// are fixed when it is created, and the rest is filled in as the steps run.
	/// </summary>
	internal class OpenProjectState
	{
		public OpenProjectState(string projectFilePath, bool forceConvert)
		{
			ProjectFilePath = projectFilePath;
			ForceConvert = forceConvert;
		}

		public string ProjectFilePath { get; private set; }
		public bool ForceConvert { get; private set; }
		public bool IsValidProject { get; set; }
		public Metadata Metadata { get; set; }
		public LoadResult LoadResult { get; set; }
	}
}
