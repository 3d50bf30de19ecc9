/*
 * Extends the commit state for an initial upload. It prefills metadata with the current modeler
 * version text and a fixed upload message, and derives the import location from the assigned Team
 * Server project.
 */
using Zenranix.Modeler.Core;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Main;

namespace Zenranix.Modeler.VersionControl
{
    public class ImportState : CommitState
    {
        public ImportState()
        {
            Metadata = new RevisionMetadata { ModelerVersion = ModelerVersion.GetVersionText() };
            Message = "Initial project upload.";
        }

        public ImportState(string projectName) : this()
        {
            ProjectName = projectName;
        }

        public string ProjectName { get; private set; }

        private ISprintrProject sprintrProject;

        public ISprintrProject SprintrProject 
        { 
            get { return sprintrProject; }

            set 
            {
                sprintrProject = value;

                // Assigning a project also points ImportLocation at that project's trunk; setting
                // ImportLocation afterwards overrides it.
                ImportLocation = SprintrProject.GetRevLocation(RevLine.Trunk());
            } 
        }

        public IRevLocation ImportLocation { get; set; }
    }
}
