/*
 * Implements the version control provider with SVN helpers: HasLocalChanges is true when any
 * status is reported for the project directory, and Commit delegates to a RevCommitter, returning
 * its result.
 */
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Gui;
using Zenranix.Modeler.SprintrConnector;

namespace Zenranix.Modeler.VersionControl
{
    internal class VersionControlAdapter : IVersionControlProvider
    {
        public bool HasLocalChanges(IProject project)
        {
            return SvnUtil.GetStatuses(project.ProjectDir, false).Value.Any();
        }
        public bool Commit(IProject project, bool silent = false, string initialMessage = "")
        {
            return new RevCommitter(project, silent, initialMessage).Commit();
        }
    }
}
