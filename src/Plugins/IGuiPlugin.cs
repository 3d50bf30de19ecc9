/*
 * A contract for plugins that are given the modeler GUI object through Init.
 */
using Zenranix.Modeler.Api;
using Zenranix.Modeler.Core.Gui;
using System.Windows.Forms;

namespace Zenranix.Modeler.Plugins
{
    public interface IGuiPlugin
    {
        void Init(ModelerGui modelerGui);
    }
}
