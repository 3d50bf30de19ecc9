/*
 * Detects file changes in a project directory by comparing last-write times: TakeSnapshot records
 * a baseline, and CalculateChanges collects the paths that were removed, modified or added since
 * then. Directory listings come from the injected collector and are walked recursively, skipping
 * dot-prefixed entries and, at the top level, entries under the project's FilePath, deployment
 * directory and releases path. The baseline is not moved by CalculateChanges, so repeated calls
 * keep comparing against the same snapshot until TakeSnapshot or Reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using NLog;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Deployment
{
	public class FileSystemSnapshot : IFileSystemSnapshot
	{
		private readonly IFileSystemInfoCollector collector;

		private Dictionary<string, DateTime> previousFileChangeTimes;

		public FileSystemSnapshot(IFileSystemInfoCollector collector)
		{
			this.collector = collector;
			Changes = new HashSet<string>();
		}

		public HashSet<string> Changes { get; private set; }

		internal Dictionary<string, DateTime> GetChangeTimes()
		{
			return previousFileChangeTimes;
		}

		public bool TakeSnapshot(IProject project, IProgressInfo progressInfo = null)
		{
			previousFileChangeTimes = Retrieve(project, progressInfo);
			return previousFileChangeTimes != null;
		}

		public bool CalculateChanges(IProject project, IProgressInfo progressInfo = null)
		{
			// Changes is emptied first, so it is empty whenever false is returned.
			Changes.Clear();

			if (previousFileChangeTimes == null)
			{
				return false;
			}

			var newFileChangeTimes = Retrieve(project, progressInfo);
			if (newFileChangeTimes == null)
			{
				return false;
			}

			foreach (KeyValuePair<string, DateTime> fileChange in previousFileChangeTimes)
			{
				// Missing in the new scan means deleted; a differing timestamp means modified.
				if (!newFileChangeTimes.ContainsKey(fileChange.Key))
				{
					Changes.Add(fileChange.Key);
				}
				else if (newFileChangeTimes[fileChange.Key] != fileChange.Value)
				{
					Changes.Add(fileChange.Key);
				}
			}

			// Paths present only in the new scan are additions.
			foreach (KeyValuePair<string, DateTime> fileChange in newFileChangeTimes)
			{
				if (!previousFileChangeTimes.ContainsKey(fileChange.Key))
				{
					Changes.Add(fileChange.Key);
				}
			}

			return true;
		}

		public void Reset()
		{
			previousFileChangeTimes = null;
			Changes.Clear();
		}

		[CanBeNull]
		private Dictionary<string, DateTime> Retrieve(IProject project, IProgressInfo progressInfo = null)
		{
			if (progressInfo != null)
			{
				progressInfo.ReportMessage("Retrieving file system status...");
			}

			var fileChangeTimes = new Dictionary<string, DateTime>();
			try
			{
				CollectFileChangeTimes(project, project.ProjectDir, fileChangeTimes, progressInfo, true);
				// A cancelled scan yields null, the same as an error, so a partial result is never
				// used as a snapshot.
				if (progressInfo != null && progressInfo.Cancelled)
				{
					fileChangeTimes = null;
				}
			}
			catch (Exception e)
			{
				// Failures, including a duplicate path hitting Dictionary.Add, are logged and
				// turned into null.
				logger.Value.ErrorException("An error occurred while trying to retrieve the file change times.", e);
				fileChangeTimes = null;
			}
			return fileChangeTimes;
		}

		private void CollectFileChangeTimes(IProject project, string directoryToCollect, Dictionary<string, DateTime> fileChangeTimes, [CanBeNull] IProgressInfo progressInfo, bool isRoot)
		{
			IList<FileSystemSnapshotInfo> fileSystemInfos = collector.GetFileSystemInfos(directoryToCollect);
			int index = 0;
			foreach (var fileSystemInfo in fileSystemInfos)
			{
				var projectDirectories = new[] {project.FilePath, project.DeploymentDir, ProjectUtil.GetReleasesPath(project)};
				// Prefix matching against the project paths applies only to root entries;
				// dot-named entries are skipped at every depth.
				bool isNoise = fileSystemInfo.Name.StartsWith(".")
					|| (isRoot && projectDirectories.Any(fileSystemInfo.FullName.StartsWith));

				if (isNoise) continue;

				if (fileSystemInfo.IsDirectory)
				{
					CollectFileChangeTimes(project, fileSystemInfo.FullName, fileChangeTimes, progressInfo, false);
				}
				else
				{
					fileChangeTimes.Add(fileSystemInfo.FullName, fileSystemInfo.LastWriteTime);
				}

				if (progressInfo != null)
				{
					if (isRoot)
					{
						// Progress is reported only for root entries, and skipped entries do not
						// advance the index.
						progressInfo.ReportProgress(index++, fileSystemInfos.Count);
					}

					if (progressInfo.CancellationPending)
					{
						progressInfo.Cancelled = true;
					}

					// After a nested call returns because of cancellation, this check makes every
					// enclosing level stop too.
					if (progressInfo.Cancelled)
					{
						return;
					}
				}
			}
		}

		private static readonly Lazy<Logger> logger = new Lazy<Logger>(LogManager.GetCurrentClassLogger);
	}

	public class FileSystemSnapshotInfo
	{
		public FileSystemSnapshotInfo(bool isDirectory, string name, string fullName, DateTime lastWriteTime)
		{
			Name = name;
			FullName = fullName;
			IsDirectory = isDirectory;
			LastWriteTime = lastWriteTime;
		}

		public string Name { get; private set; }

		public string FullName { get; private set; }

		public bool IsDirectory { get; private set; }

		public DateTime LastWriteTime { get; private set; }
	}
}
