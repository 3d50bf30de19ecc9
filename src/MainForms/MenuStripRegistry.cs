/*
 * Holds all MEF-exported menu strip providers and returns them sorted by ascending Weight, sorting
 * again on every read of Providers.
 */
namespace Zenranix.Modeler.MainForms
{
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.Linq;
	using System.Windows.Forms;
	using Zenranix.Modeler.Plugins;

	[Export(typeof(IPlugin))]
	class MenuStripRegistry : PluginBase<MenuStripRegistry>
	{
		[ImportMany]
		private IEnumerable<IMenuStripProvider> MefProviders { get; set; }

		public IEnumerable<IMenuStripProvider> Providers
		{
			get { return MefProviders.OrderBy(p => p.Weight); }
		}
	}
}
