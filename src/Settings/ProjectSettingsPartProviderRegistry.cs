/*
 * Plugin whose Providers property MEF fills through ImportMany with every exported
 * IProjectSettingsPartProvider, using the private setter.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Settings
{
	[Export(typeof(IPlugin))]
	internal class ProjectSettingsPartProviderRegistry : PluginBase<ProjectSettingsPartProviderRegistry>
	{
		[ImportMany, UsedImplicitly]
		public IEnumerable<IProjectSettingsPartProvider> Providers { get; private set; }
	}
}
