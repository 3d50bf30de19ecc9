/*
 * A project-wide check with a CheckOrder phase and a float Weight; it reports its findings into a
 * Problems instance.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.Projects
{
    public interface IProjectCheck
    {
        CheckOrder CheckOrder { get; }

        float Weight { get; }

        void Check(IProject project, Problems problems);
    }
}
