/*
 * Plug-in contract for a project's files on disk: it creates the folder structure, synchronizes it
 * (optionally headless, returning a bool), and lists the files of one module or of the whole
 * project.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Dependencies;

namespace Zenranix.Modeler.Main.FileSystems
{
	public interface IFileSystemPlugin
	{
		void CreateFileSystemStructure(IProject project);
		bool Synchronize(IProject project, bool headless);
		IEnumerable<string> GetModuleFiles(string projectDir, IModule module);
		IEnumerable<string> GetProjectFiles(IProject project);
	}
}
