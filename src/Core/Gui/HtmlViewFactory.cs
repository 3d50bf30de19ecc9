/*
 * A MEF-exported plugin that creates HTML views by handing the request to whichever
 * IHtmlViewProvider the container imports.
 */
using System.ComponentModel.Composition;
using Zenranix.Modeler.Plugins;

namespace Zenranix.Modeler.Core.Gui {
	[Export(typeof(IPlugin))]
	internal class HtmlViewFactory : PluginBase<HtmlViewFactory> {
		[Import(typeof(IHtmlViewProvider))]
		IHtmlViewProvider HtmlViewProvider { get; set; }


		public IHtmlView CreateHtmlView() {
			return HtmlViewProvider.CreateHtmlView();
		}

	}
}
