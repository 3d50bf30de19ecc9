/*
 * Gathers every exported IGuiPlugin through MEF and initializes each one with the main GUI object
 * when InitGuiPlugins is called.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Zenranix.Modeler.Plugins;

namespace Zenranix.Modeler.Plugins {
	/// <summary>
	/// This administers all GUI plugins
	/// </summary>
	[Export(typeof(IPlugin))]
	internal class GuiPluginManager : PluginBase<GuiPluginManager> {
		[ImportMany(typeof(IGuiPlugin))]
		IEnumerable<IGuiPlugin> GuiPlugins { get; set; }

		/// <summary>
		/// GuiPlugins must already have been filled by composition, or the foreach fails on a null
		/// sequence.
		/// </summary>
		public void InitGuiPlugins(ModelerGui modelerGui) {
			foreach (var plugin in GuiPlugins)
				plugin.Init(modelerGui);
		}
	}
}
