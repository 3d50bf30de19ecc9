/*
 * Creates a project's Java source, user library and resources directories, and lists project files
 * by collecting them from three fixed subfolders of the project directory. It is exported through
 * MEF as one file-system plugin. Synchronization always reports success, and the plugin
 * contributes no module files.
 */
namespace Zenranix.Modeler.Main.FileSystems
{
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.Linq;
	using Zenranix.Modeler.Core;
	using Zenranix.Modeler.Deployment;
	using Zenranix.Modeler.Dependencies;

	[Export(typeof(IFileSystemPlugin))]
	internal class CoreFileSystemPlugin : IFileSystemPlugin
	{
		public void CreateFileSystemStructure(IProject project)
		{
			ModelerCore.Instance.CreateDirectory(project, new System.IO.DirectoryInfo(Locations.GetJavaSourceDirectory(project, false)));
			ModelerCore.Instance.CreateDirectory(project, new System.IO.DirectoryInfo(Locations.GetUserLibDirectory(project, false)));
			ModelerCore.Instance.CreateDirectory(project, new System.IO.DirectoryInfo(Locations.GetResourcesDirectory(project, false)));
		}

		public bool Synchronize(IProject project, bool headless)
		{
			// Returning true means this plugin never makes the registry's Plugins.All check fail,
			// whatever headless is.
			return true;
		}

        public IEnumerable<string> GetModuleFiles(string projectDir, IModule module)
        {
            return Enumerable.Empty<string>();
        }

        public IEnumerable<string> GetProjectFiles(IProject project)
        {
            var projectDir = project.ProjectDir;
            var list = new List<string>();
            // All three calls fill one shared list, in the order javasource, resources, userlib,
            // and each is passed projectDir.
            DependencyUtil.CollectFiles(System.IO.Path.Combine(projectDir,"javasource"), list, projectDir);
            DependencyUtil.CollectFiles(System.IO.Path.Combine(projectDir, "resources"), list, projectDir);
            DependencyUtil.CollectFiles(System.IO.Path.Combine(projectDir, "userlib"), list, projectDir);
            // A new empty HashSet is built for each file, so no state carries over between
            // ShouldInclude checks.
            return list.FindAll(f => DependencyUtil.ShouldInclude(f, new HashSet<string>(), projectDir));
        }
	}
}
