/*
 * Adds a DEV menu to the main menu strip when experimental features are enabled, filled with the
 * items of every provider imported by DevMenuPlugin, in import order.
 */
using System.ComponentModel.Composition;
using System.Windows.Forms;
using Zenranix.Modeler.MainForms;
using Zenranix.Modeler.Plugins;

namespace Zenranix.Modeler.Main
{
		[Export(typeof (IMenuStripProvider))]
		internal class DevMenuStripProvider : IMenuStripProvider
		{
			public void InitOnStrip(MenuStrip menuStrip)
			{
				// Without experimental features the strip is left untouched.
				if (!ModelerGui.Instance.IncludeExperimentalFeatures)
					return;
				var devMenu = new ToolStripMenuItem("DEV");
				menuStrip.Items.Add(devMenu);
				foreach (var provider in PluginBase<DevMenuPlugin>.Instance.DevMenuProviders)
				{
						foreach (var item in provider.CreateItems())
								devMenu.DropDownItems.Add(item);
				}
			}

			public void Update()
			{
			}

			public float Weight
			{
				get { return 100; }
			}
		}
}
