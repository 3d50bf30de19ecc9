/*
 * Opens projects from three sources by forwarding to other services: Team Server projects by ID
 * through the connector and the opener UI, App Store apps by creating a new project from them, and
 * project files through a file opener. Boolean results report whether the project was found or
 * opened.
 */
using System;
using System.Linq;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.VersionControl;

namespace Zenranix.Modeler.WindowsGui {
    [Service]
    internal class ProjectOpener : IProjectOpener {
        private readonly IProjectOpenerUI projectOpenerUI;
        private readonly IProjectCreatorUI projectCreatorUI;
        private readonly IProjectFileOpenerFactory projectFileOpenerFactory;

        public ProjectOpener([NotNull] IProjectOpenerUI projectOpenerUI, [NotNull] IProjectCreatorUI projectCreatorUI, [NotNull] IProjectFileOpenerFactory projectFileOpenerFactory) {
            if (projectOpenerUI == null) {
                throw new ArgumentNullException("projectOpenerUI");
            }
            if (projectCreatorUI == null) {
                throw new ArgumentNullException("projectCreatorUI");
            }
            if (projectFileOpenerFactory == null) {
                throw new ArgumentNullException("projectFileOpenerFactory");
            }
            this.projectOpenerUI = projectOpenerUI;
            this.projectCreatorUI = projectCreatorUI;
            this.projectFileOpenerFactory = projectFileOpenerFactory;
        }

        public bool OpenTeamServerProject(string projectGuid) {
            ISprintrConnector sprintrConnector = ModelerGui.Instance.SprintrConnector;
            // Refreshes the project list before the lookup so the search sees current Team Server
            // projects.
            sprintrConnector.RefreshProjects(true);
            // Matches ProjectID by exact string equality; when nothing matches, it returns false
            // without showing any UI.
            ISprintrProject sprintrProject = sprintrConnector.Projects.FirstOrDefault(p => p.ProjectID == projectGuid);
            if (sprintrProject == null) {
                return false;
            }

            projectOpenerUI.OpenProject(sprintrProject);
            return true;
        }

        public void OpenAppStoreProject(string appStoreAppId) {
            // An App Store ID always leads to creating a new project, never to opening an existing
            // one.
            projectCreatorUI.CreateAppStoreProject(appStoreAppId);
        }

        public bool OpenFileProject(string projectFilePath) {
            // Returns the file opener's own result.
            return projectFileOpenerFactory.CreateProjectFileOpener(projectFilePath, false).OpenProject();
        }
    }
}
