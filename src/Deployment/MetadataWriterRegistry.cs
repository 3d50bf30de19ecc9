/*
 * Exported to MEF as a plugin; ImportMany collects every exported IMetadataWriter part into
 * MetadataWriters on composition.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Utility;
using System.ComponentModel.Composition;

namespace Zenranix.Modeler.Deployment
{
	[Export(typeof(IPlugin))]
	class MetadataWriterRegistry : PluginBase<MetadataWriterRegistry>
	{
	    [ImportMany, UsedImplicitly]
	    public IEnumerable<IMetadataWriter> MetadataWriters { get; private set; }
	}
}
