/*
 * Plugin contract: Init takes the IModelerCore, and two handlers each receive the IProject that
 * was opened or closed.
 */
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.Plugins
{
    public interface IPlugin
    {
        void Init(IModelerCore modelerCore);

        void HandleProjectOpened(IProject project);

        void HandleProjectClosed(IProject project);
    }
}
