/*
 * Plugin holding every imported developer menu provider and offering factory methods for their
 * menu items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Main
{
	[Export(typeof (IPlugin))]
	public class DevMenuPlugin : PluginBase<DevMenuPlugin>
	{
		[ImportMany(typeof (IDevMenuProvider))]
		internal IEnumerable<IDevMenuProvider> DevMenuProviders { get; set; }

		public static ToolStripMenuItem CreateItem(string text, Keys shortcutKeys = Keys.None, Action onClick = null)
		{
			// onClick is optional and is invoked through CallMeMaybe on each click.
			return new ToolStripMenuItem(text, null, (s, e) => onClick.CallMeMaybe(), shortcutKeys);
		}

		public static ToolStripMenuItem CreateToggleableItem(string text, Action<ToolStripMenuItem> onClick)
		{
			// CheckOnClick toggles the tick on each click, and the handler gets the item itself so
			// it can read the new state.
			var item = new ToolStripMenuItem(text, null) {CheckOnClick = true};
			item.Click += (s, e) => onClick(item);
			return item;
		}
	}
}
