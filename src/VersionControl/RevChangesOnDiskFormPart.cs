/*
 * Turns Subversion status events into a list of changed files and shows it as a "Changes on disk"
 * grid with compare and open-folder buttons. The constructor runs GetChangesOnDisk, which skips
 * ignored paths and expands unversioned or added directories into their files through
 * AddUnversionedFiles. It drops directory entries for deleted and modified items and removes
 * duplicates. A list holding only an .mpr file is emptied when the model has changes.
 * ShowFileChanges checks the comparison settings, writes the base copy to a temp file and hands
 * both paths to StartFileCompareTool.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.VersionControl.Status;
using SharpSvn;

namespace Zenranix.Modeler.VersionControl
{
	public class RevChangesOnDiskFormPart
	{
		private readonly List<RevFileStatusItem> changesOnDisk;

		public RevChangesOnDiskFormPart(IEnumerable<SvnStatusEventArgs> statuses, bool hasModelChanges)
		{
			changesOnDisk = GetChangesOnDisk(statuses);

			// Only the case of exactly one change that is an .mpr file is affected. For example, a
			// sole "App.mpr" Modified entry with hasModelChanges true leaves the list empty, so
			// HasChanges is false and no disk tab is added.
			if (changesOnDisk.Count == 1 &&
				changesOnDisk[0].RelativePath.EndsWith(".mpr", StringComparison.InvariantCultureIgnoreCase))
			{
				if (hasModelChanges)
					changesOnDisk = new List<RevFileStatusItem>();
			}
		}

		public bool HasChanges
		{
			get { return changesOnDisk.Count > 0; }
		}

		public void CollectControls(IGroup group, int gridHeight = 200)
		{
			group.AddGrid("Changes on disk", () => changesOnDisk, config =>
			                                                     	{
			                                                     		InitDiskChangesGrid(config, true);
			                                                     	}, gridHeight).Resizable();
		}

		/// <summary>
		/// Both commit and non-commit callers can build the same three columns. Buttons are added
		/// only when showButtons is true.
		/// </summary>
		internal static void InitDiskChangesGrid(GridConfig<RevFileStatusItem> config, bool showButtons)
		{
			config.AddImageColumn("", 20, s => s.Status.GetIcon()).FixedWidth();
			config.AddTextColumn("Status", 80, s => "" + s.Status).FixedWidth();
			config.AddTextColumn("File name", 10, s => s.RelativePath);

			if (showButtons)
			{
				// Enabled only when exactly one item is selected, it is not an .mpr file, and its
				// status is Modified. Otherwise the given hint text is the reason shown.
				config.AddToolEditButton(ShowFileChanges, "Edit").Caption("Compare with original").Image(Resources.zoom)
					.Enabled(items => Result.Conditional(
						         items.Count == 1
						         && !items[0].RelativePath.EndsWith(".mpr", StringComparison.InvariantCultureIgnoreCase)
						         && items[0].Status == ProjectStatusKind.Modified,
						         "Select a modified text file."))
					.DefaultButton(true);

				config.AddToolEditButton(OpenContainingFolder, "Edit").Caption("Open containing folder").Image(Resources.folder_explore);
			}
		}

		private static void ShowFileChanges(RevFileStatusItem item)
		{
			var compareToolFullPath = ModelerGui.Instance.Settings.FileComparisonExe;
			string compareToolArguments = ModelerGui.Instance.Settings.FileComparisonArgs;
			if (!File.Exists(compareToolFullPath))
			{
				Dialogs.Error("The file comparison tool '" + compareToolFullPath
				              +
				              "' does not exist. Please choose menu 'Edit > Preferences' to change the location of the tool.");
				return;
			}
			if (!compareToolArguments.Contains("{0}") || !compareToolArguments.Contains("{1}"))
			{
				Dialogs.Error(
					"The argument pattern for the file comparison tool should include the two placeholders {0} (original) and {1} (mine). Please choose 'Edit > Preferences' to edit the argument pattern.");
				return;
			}

			var fullPath = Path.Combine(ModelerGui.Instance.Project.ProjectDir, item.RelativePath);
			// GetTempFileName creates a uniquely named empty file. That file is passed to
			// SvnUtil.WriteBaseFile as the target for the base version.
			var baseFullPath = Path.GetTempFileName();
			SvnUtil.WriteBaseFile(fullPath, baseFullPath);

			StartFileCompareTool(baseFullPath, fullPath);
		}

		private static void StartFileCompareTool(string baseFullPath, string mineFullPath)
		{
			try
			{
				var process = new Process();
				process.StartInfo.FileName = ModelerGui.Instance.Settings.FileComparisonExe;
				var arguments = ModelerGui.Instance.Settings.FileComparisonArgs;
				process.StartInfo.Arguments = string.Format(arguments, baseFullPath, mineFullPath);
				// The callback given to ProcessUtil.Start deletes the temp base copy. ProcessUtil
				// decides when it runs.
				ProcessUtil.Start(process, () => File.Delete(baseFullPath));
			}
			catch (Exception e)
			{
				// Any exception, including a FormatException from a pattern such as "{2}", ends up
				// in this error dialog with its full text.
				Dialogs.Error("Failed to start the file comparison tool.", "" + e);
			}
		}

		/// <summary>
		/// Returns one entry per changed file, with paths relative to the project directory.
		/// </summary>
		private static List<RevFileStatusItem> GetChangesOnDisk(IEnumerable<SvnStatusEventArgs> statuses)
		{
			var changesOnDisk = new List<RevFileStatusItem>();
			foreach (var status in statuses)
			{
				var fullPath = status.FullPath;
				var project = ModelerGui.Instance.Project;

				if (RevUtil.IsIgnoreFile(project, fullPath))
					continue;

				var relativePath = fullPath.ToRelativePath(project.ProjectDir);

				switch (status.LocalContentStatus)
				{
					case SvnStatus.NotVersioned:
					case SvnStatus.Added:
						// An added or unversioned directory is never listed itself. Each file
						// beneath it is added as Added instead.
						if (!fullPath.IsDirectory())
							changesOnDisk.Add(new RevFileStatusItem(ProjectStatusKind.Added, relativePath));
						else
							AddUnversionedFiles(changesOnDisk, fullPath);
						break;
					case SvnStatus.Missing:
					case SvnStatus.Deleted:
						// Directories that are deleted or missing are skipped, so only file
						// entries reach the list.
						if (status.NodeKind == SvnNodeKind.Directory)
							continue;

						changesOnDisk.Add(new RevFileStatusItem(ProjectStatusKind.Deleted, relativePath));
						break;
					// Every other local content status is reported as Modified, again for files
					// only.
					default:
						if (status.NodeKind == SvnNodeKind.Directory)
							continue;

						changesOnDisk.Add(new RevFileStatusItem(ProjectStatusKind.Modified, relativePath));
						break;
				}
			}

			// Distinct uses RevFileStatusItem's status-and-path equality. A file reported both
			// directly and through a directory expansion therefore appears once.
			return changesOnDisk.Distinct().ToList();
		}

		private static void AddUnversionedFiles(List<RevFileStatusItem> items, String unversionedDirectory)
		{
			// Recursion stops at any directory named ".svn", so its contents are never listed.
			if (Path.GetFileName(unversionedDirectory) == ".svn")
				return;

			var project = ModelerGui.Instance.Project;

			// The ignore check is applied to each entry before recursing, so an ignored
			// subdirectory is not descended into.
			var fileEntries = Directory.GetFileSystemEntries(unversionedDirectory).Where(f => !RevUtil.IsIgnoreFile(project, f));
			foreach (var subFileName in fileEntries)
			{
				if (subFileName.IsDirectory())
					AddUnversionedFiles(items, subFileName);
				else
					items.Add(new RevFileStatusItem(ProjectStatusKind.Added, subFileName.ToRelativePath(project.ProjectDir)));
			}
		}

		private static void OpenContainingFolder(RevFileStatusItem statusItem)
		{
			var projectDir = ModelerGui.Instance.Project.ProjectDir;
			// GetDirectoryName returns null for a root path, and in that case the project
			// directory is opened instead.
			var directory = Path.GetDirectoryName(Path.Combine(projectDir, statusItem.RelativePath)) ?? projectDir;
			try
			{
				// xdg-open hands the directory to the desktop's file manager.
				ProcessUtil.OpenOnDesktop(directory);
			}
			catch (Exception e)
			{
				Dialogs.Error("Failed to open directory '" + directory + "'.", "" + e);
			}
		}
	}
}
