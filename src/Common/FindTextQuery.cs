/*
 * Text-search sources and the plugin that gathers them. Each source passes (object, text) pairs to
 * a match callback, and the registry lists the MEF-imported sources in weight order.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Zenranix.Modeler.Plugins;

namespace Zenranix.Modeler.Common
{
	public abstract class FindTextQuery
	{
		public abstract string Name { get; }
		public abstract void PerformQuery(System.Action<IDocumentObject, string> match);
		public abstract float Weight { get; }
	}

	[Export(typeof(IPlugin))]
	public class FindTextQueryRegistry : PluginBase<FindTextQueryRegistry>
	{
		[ImportMany]
		private IEnumerable<FindTextQuery> MefQueries { get; set; }

		public IEnumerable<FindTextQuery> Queries
		{
			get
			{
				// Sorted by ascending Weight each time the property is read, so a weight-0 query
				// runs before a weight-2 one.
				return MefQueries.OrderBy(q => q.Weight);
			}
		}
	}
}
