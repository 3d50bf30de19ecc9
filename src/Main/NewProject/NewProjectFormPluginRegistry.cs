/*
 * Collects every MEF-exported new-project configuration plugin and exposes them by ascending
 * Weight, sorting again on each read of Plugins.
 */
namespace Zenranix.Modeler.Main.NewProject
{
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.Linq;
	using Zenranix.Modeler.Plugins;

	[Export(typeof(IPlugin))]
	class NewProjectFormPluginRegistry : PluginBase<NewProjectFormPluginRegistry>
	{
		[ImportMany]
		private IEnumerable<INewProjectConfigurationPlugin> MefPlugins { get; set; }

		public IEnumerable<INewProjectConfigurationPlugin> Plugins
		{
			get { return MefPlugins.OrderBy(p => p.Weight); }
		}
	}
}
