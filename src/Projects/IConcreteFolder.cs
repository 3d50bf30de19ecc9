/*
 * A folder with a settable parent Container and a Rename that takes an ActionMode and reports
 * success as a bool.
 */
using Zenranix.Modeler.Common;

namespace Zenranix.Modeler.Projects
{
    public interface IConcreteFolder : IFolder
    {
        IFolder Container { get; set; }

        bool Rename(ActionMode actionMode, string newName);
    }
}
