/*
 * Gives each GUI plugin subclass a static Instance lookup, and blocks access to the modeler GUI
 * until Init(IModelerGui) has stored it and run the subclass's own Init.
 */
using System;
using System.Linq;
using Zenranix.Modeler.Core.Gui;

namespace Zenranix.Modeler.Plugins.Gui
{
    /// <summary>
    /// Base class for plugins with GUI components.
    /// </summary>
    /// <typeparam name="TSelf">The subclass type that subclasses this class.</typeparam>
    public abstract class GuiPluginBase<TSelf> : IGuiPlugin
        where TSelf : GuiPluginBase<TSelf>
    {
        private IModelerGui modelerGui;

        protected abstract void Init();

        public static TSelf Instance
        {
            // Finds the imported GUI plugin whose exact runtime type is TSelf; First throws when
            // none matches.
            get { return (TSelf)(object)PluginBase<GuiPluginManager>.Instance.GuiPlugins.First(r => r.GetType() == typeof(TSelf)); }
        }

        protected IModelerGui ModelerGui
        {
            get
            {
                if (modelerGui == null)
                    throw new InvalidOperationException("Plug-in has not been initialized yet.");
                return modelerGui;
            }
        }

        public void Init(IModelerGui _modelerGui)
        {
            modelerGui = _modelerGui;
            Init();
        }
    }
}
