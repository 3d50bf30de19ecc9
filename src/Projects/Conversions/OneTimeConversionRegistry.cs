/*
 * Plugin that gathers one-time conversion providers through MEF, flattens their conversions into
 * one ordered sequence, and rejects duplicate conversion names at startup.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Projects.Conversions
{
	[Export(typeof(IPlugin))]
	internal class OneTimeConversionRegistry : PluginBase<OneTimeConversionRegistry>
	{
		[ImportMany]
		private IEnumerable<IOneTimeConversionProvider> OneTimeConversionProviders { get; set; }

		public IEnumerable<IOneTimeConversion> OneTimeConversions
		{
			get
			{
				// Providers are ordered by Weight, and each provider's conversions keep their own
				// order within it.
				return OneTimeConversionProviders.OrderBy(c => c.Weight).SelectMany(provider => provider.Conversions);
			}
		}
		
		public override void Init()
		{
			// Init throws if any two conversions share a Name, listing the clashing names
			// separated by commas.
			var duplicateNames = OneTimeConversions.Duplicates(conversion => conversion.Name).ToList();
			if (duplicateNames.Any())
				throw new System.InvalidOperationException("Duplicate one-time conversion names: " + duplicateNames.CommaSeparated());
		}
	}
}
