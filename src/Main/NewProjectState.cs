/*
 * Carries the inputs for creating a new project, namely the target directory, default language and
 * chosen configurations, on top of the import state that holds the project name, commit message
 * and metadata.
 */
using System.Collections.Generic;
using System.IO;
using Zenranix.Modeler.Main.NewProject;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.VersionControl;

namespace Zenranix.Modeler.Main
{
    public class NewProjectState : ImportState
    {
        public NewProjectState(string projectName, string projectDirectory, Language defaultLanguage, IList<INewProjectConfiguration> configurations) : base(projectName)
        {
            ProjectDirectory = projectDirectory;
            DefaultLanguage = defaultLanguage;
            Configurations = configurations;
        }

        public string ProjectDirectory { get; private set; }

        public Language DefaultLanguage { get; private set; }

        public IList<INewProjectConfiguration> Configurations { get; private set; }

        public string ProjectFilePath 
        { 
			// For example, directory C:\Projects\Shop and project name Shop give
			// C:\Projects\Shop\Shop.mpr.
			get { return Path.Combine(ProjectDirectory, ProjectName + ".mpr"); } 
		}
    }
}
