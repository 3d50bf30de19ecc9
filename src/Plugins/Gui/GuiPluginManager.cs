/*
 * Receives every exported IGuiPlugin through MEF and hands each one the modeler GUI when
 * InitGuiPlugins is called, which runs its initialization.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Plugins.Gui
{
    [Export(typeof(IPlugin))]
    class GuiPluginManager : PluginBase<GuiPluginManager>
    {
        [ImportMany(typeof(IGuiPlugin))]
        public IEnumerable<IGuiPlugin> GuiPlugins { get; [UsedImplicitly] private set; }

        public void InitGuiPlugins(IModelerGui modelerGui)
        {
            foreach (var plugin in GuiPlugins)
                plugin.Init(modelerGui);
        }
    }
}
