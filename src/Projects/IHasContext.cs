/*
 * Lets an object return the IProject it is associated with.
 */
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.Projects
{
    public interface IHasContext
    {
        IProject GetProject();
    }
}
