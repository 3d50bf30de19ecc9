/*
 * Gathers every MEF-exported file-system plugin and drives them together. Structure creation calls
 * each plugin in turn. Synchronization runs as one non-cancellable progress step that rebuilds the
 * structure first and then asks the plugins to synchronize; if any plugin reports false, the step
 * marks itself cancelled. The static Synchronize returns ProgressUtil.Run's result for that
 * process.
 */
namespace Zenranix.Modeler.Main.FileSystems
{
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.Linq;
	using Zenranix.Modeler.Core;
	using Zenranix.Modeler.Plugins;
	using Zenranix.Modeler.Utility.Progress;

	[Export(typeof(IPlugin))]
	public class FileSystemPluginRegistry : PluginBase<FileSystemPluginRegistry>
	{
		[ImportMany]
		public IEnumerable<IFileSystemPlugin> Plugins { get; private set; }

		public void CreateFileSystemStructure(IProject project)
		{
			foreach (IFileSystemPlugin plugin in Plugins)
			{
				plugin.CreateFileSystemStructure(project);
			}
		}

		public static bool Synchronize(IProject project)
		{
			var process = new Process("Synchronize With File System", allowCancel: false);
			Instance.AddSynchronizeStep(process, () => project);
			return ProgressUtil.Run(process);
		}

		public void AddSynchronizeStep(IProcess process, System.Func<IProject> getProject, bool headless = false)
		{
			process.AddStep("Synchronize with file system", isBackground: false, action: info =>
				{
					info.ReportMessage("Synchronizing with file system...");
					// getProject is called when the step executes, not when it is added.
					if (!DoSynchronize(getProject(), headless)) info.Cancelled = true;
				});
		}

		public bool DoSynchronize(IProject project, bool headless)
		{
			CreateFileSystemStructure(project);
			// All stops at the first plugin that returns false, so the plugins after it are not
			// synchronized.
			return Plugins.All(p => p.Synchronize(project, headless));
		}
	}
}
