using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.VersionControl
{
    /// <summary>
    /// Plugin interface for extension version control providers
    /// </summary>
    public interface IVersionControlProvider
    {
        /// <summary>
        /// Reports whether the project has local changes.
        /// </summary>
        bool HasLocalChanges(IProject project);
        /// <summary>
        /// silent is false by default, and initialMessage starts as empty text in the commit
        /// dialog.
        /// </summary>
        bool Commit(IProject project, bool silent = false, string initialMessage = "");
    }
}
