/*
 * Plugin that exposes every exported ISummaryProvider, gathered by the composition container
 * through ImportMany.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Main
{
		[Export(typeof (IPlugin))]
		public class SummaryProviderRegistry : PluginBase<SummaryProviderRegistry>
		{
				[ImportMany]
				public IEnumerable<ISummaryProvider> Providers { get; set; }
		}
}
