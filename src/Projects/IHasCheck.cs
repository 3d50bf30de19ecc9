/*
 * Lets an object add its findings to the Problems instance it is given.
 */
using Zenranix.Modeler.Common;

namespace Zenranix.Modeler.Projects
{
    public interface IHasCheck
    {
        void Check(Problems problems);
    }
}
