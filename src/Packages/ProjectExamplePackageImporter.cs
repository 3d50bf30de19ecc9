/*
 * Handles example-project App Store items. It takes the project name and directory from the app
 * file name, so "apps\Shop.mpk" gives "Shop" and "apps". It fills an import form with the team
 * server options. Unless a new team server project is requested, it preselects an existing Sprintr
 * project with the same name. Then it runs the project import.
 */
using System.Linq;
using System.IO;
using Zenranix.Modeler.Packages;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility.Gui;
using Zenranix.Modeler.WindowsShell;
using System.ComponentModel.Composition;
using Zenranix.Modeler.AppStoreIntegration;
using Zenranix.Modeler.Main;

namespace Zenranix.Modeler.Packages
{
	[Export(typeof(IAppStoreTypeHandler))]
	public class ProjectExamplePackageImporter : IAppStoreTypeHandler
	{
		public AppType HandledType
		{
			get { return AppType.ExampleProject; }
		}

		public bool Handle(IProject project, HandlerInfo info)
		{
			string projectName = Path.GetFileNameWithoutExtension(info.AppFileName);
			string projectDirectory = Path.GetDirectoryName(info.AppFileName);

			var importProjectForm =
				new ImportProjectForm(projectName, false)
				{
					ProjectDirectory = projectDirectory, 
					UploadToTeamServer = info.EnableTeamServer,
					CreateNewSprintrProject = info.NewTeamServer,
				};
			if (!info.NewTeamServer)
			{
				var existingProjects = ModelerGui.Instance.SprintrConnector.Projects;
				// The match is exact and case-sensitive; null when no project has this name.
				importProjectForm.existingSprintrProject = existingProjects.FirstOrDefault(p => p.Name == projectName);	
			}
			ProjectPackageImporter.ImportProject(info.FilePath, info.AppFileName, info.SkipConfirm, importProjectForm);

			// Always returns false, whatever the import's outcome.
			return false;
		}
	}
}
