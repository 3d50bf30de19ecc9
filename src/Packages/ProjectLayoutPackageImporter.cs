/*
 * Handles app-store downloads of the project-layout type by importing the downloaded package as a
 * new project through the import form.
 */
using System.Linq;
using System.ComponentModel.Composition;
using System.IO;
using Zenranix.Modeler.AppStoreIntegration;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WindowsShell;

namespace Zenranix.Modeler.Packages
{
    [Export(typeof(IAppStoreTypeHandler))]
    public class ProjectLayoutPackageImporter : IAppStoreTypeHandler
    {
        public AppType HandledType
        {
            get
            {
                return AppType.ProjectLayout;
            }
        }

        public bool Handle(IProject project, HandlerInfo info)
        {
            // The project is named after the downloaded file and placed in its directory, so
            // C:\Apps\Shop.mpk gives project "Shop" in C:\Apps.
            var projectName = Path.GetFileNameWithoutExtension(info.AppFileName);
            string projectDir = Path.GetDirectoryName(info.AppFileName);
            var importProjectForm = new ImportProjectForm(projectName, false);
            importProjectForm.ProjectDirectory = projectDir;
            importProjectForm.UploadToTeamServer = info.EnableTeamServer;
            importProjectForm.CreateNewSprintrProject = info.NewTeamServer;
            // When an existing team server project is wanted, the one whose name equals the
            // file-derived name is preselected, or null if none matches.
            if (!info.NewTeamServer)
            {
                ReadOnlyList<ISprintrProject> projects = ModelerGui.Instance.SprintrConnector.Projects;
                importProjectForm.existingSprintrProject = projects.FirstOrDefault(p => p.Name == projectName);
            }
            ProjectPackageImporter.ImportProject(info.FilePath, info.AppFileName, true, importProjectForm);

            return false;
        }
    }
}
