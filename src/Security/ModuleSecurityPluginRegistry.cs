/*
 * Gathers every MEF-exported IModuleSecurityPlugin. Plugins returns them sorted by ascending
 * Weight, and the sort is redone on each read.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Zenranix.Modeler.Plugins;

namespace Zenranix.Modeler.Security
{
	[Export(typeof(IPlugin))]
	internal class ModuleSecurityPluginRegistry : PluginBase<ModuleSecurityPluginRegistry>
	{
		[ImportMany]
		private IEnumerable<IModuleSecurityPlugin> MefPlugins { get; set; }

		public IEnumerable<IModuleSecurityPlugin> Plugins
		{
			get { return MefPlugins.OrderBy(p => p.Weight); }
		}
	}
}
