/*
 * Shows the open-project dialog and then opens the chosen project. Local .mpk packages are
 * imported, other local files are opened directly, and Team Server choices are checked out to a
 * directory. The current project is closed only after a choice is made and before anything is
 * opened. OpenRecentProject opens a file and, if it turns out invalid, offers to drop it from the
 * recent list.
 */
using System;
using System.IO;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.ProjectHandling.Packages;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.VersionControl;

namespace Zenranix.Modeler.WindowsGui {
    [Service]
    internal class ProjectOpenerUI : IProjectOpenerUI {
        private readonly IProjectPackageImporter packageImporter;
        private readonly IRevCheckouter revCheckouter;
        private readonly IProjectFileOpenerFactory projectFileOpenerFactory;

        public ProjectOpenerUI([NotNull] IProjectPackageImporter packageImporter, [NotNull] IRevCheckouter revCheckouter, [NotNull] IProjectFileOpenerFactory projectFileOpenerFactory) {
            if (packageImporter == null) {
                throw new ArgumentNullException("packageImporter");
            }
            if (revCheckouter == null) {
                throw new ArgumentNullException("revCheckouter");
            }
            if (projectFileOpenerFactory == null) {
                throw new ArgumentNullException("projectFileOpenerFactory");
            }
            this.packageImporter = packageImporter;
            this.revCheckouter = revCheckouter;
            this.projectFileOpenerFactory = projectFileOpenerFactory;
        }

        public void OpenProject(ISprintrProject sprintrProject = null) {
            var form = new OpenProjectForm(sprintrProject);
            // Skips the dialog only when a Team Server project was given and it has exactly one
            // branch; with no project, or with zero or several branches, the user must confirm or
            // pick.
            if (form.SprintrProject == null || form.Branches.Count != 1) {
                if (!form.ShowDialog()) {
                    return;
                }
            }
            // Closing comes after the choice, so cancelling the dialog leaves the open project
            // untouched; if closing is refused, nothing is opened.
            if (!ModelerGui.Instance.CloseProject()) {
                return;
            }

            switch (form.OpenProjectType) {
                case OpenProjectType.LocalProject:
                    string extension = Path.GetExtension(form.LocalProjectFilePath);
                    // The extension test ignores case and tolerates a null extension, e.g.
                    // Shop.MPK is imported as a package named Shop.
                    if ((extension ?? "").ToLowerInvariant() == ".mpk") {
                        packageImporter.ImportProject(form.LocalProjectFilePath, Path.GetFileNameWithoutExtension(form.LocalProjectFilePath), false, "Import Project Package From File");
                    } else {
                        projectFileOpenerFactory.CreateProjectFileOpener(form.LocalProjectFilePath, false).OpenProject();
                    }
                    break;
                case OpenProjectType.SprintrProject:
                    revCheckouter.DoCheckout(form.SprintrRevLocation, form.SprintrProjectDirectory);
                    break;
                default:
                    // Any other project type throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void OpenRecentProject(string projectFilePath) {
            IProjectFileOpener projectFileOpener = projectFileOpenerFactory.CreateProjectFileOpener(projectFilePath, false);
            projectFileOpener.OpenProject();

            // Asks only when the opener reports an invalid project, with No as the default answer.
            if (!projectFileOpener.IsValidProject && Dialogs.AskQuestion("Do you want to remove the project from the list of recent projects?", new[] {"Yes", "No"}, "No") == "Yes") {
                ModelerGui.Instance.Settings.RemoveRecentProject(projectFilePath);
            }
        }
    }
}
