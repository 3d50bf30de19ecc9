/*
 * MEF plugin registry that collects every exported IStoriesControlPlugin into Plugins.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Zenranix.Modeler.Plugins;

namespace Zenranix.Modeler.Sprintr
{
    [Export(typeof(IPlugin))]
    class StoriesControlPluginRegistry : PluginBase<StoriesControlPluginRegistry>
    {
        [ImportMany]
        public IEnumerable<IStoriesControlPlugin> Plugins { get; private set; }
    }
}
