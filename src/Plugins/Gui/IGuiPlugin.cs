/*
 * Plugin contract whose Init method is handed the IModelerGui instance.
 */
using Zenranix.Modeler.Core.Gui;

namespace Zenranix.Modeler.Plugins.Gui
{
    public interface IGuiPlugin
    {
        void Init(IModelerGui modelerGui);
    }
}
