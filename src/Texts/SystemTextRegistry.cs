using System.Collections.Generic;
using System.ComponentModel.Composition;
using Zenranix.Modeler.Plugins;

namespace Zenranix.Modeler.Texts
{
    /// <summary>
    /// MEF plugin registry that gathers every exported ISystemTextProvider into Providers.
    /// </summary>
    [Export(typeof(IPlugin))]
    class SystemTextRegistry : PluginBase<SystemTextRegistry>
    {
        [ImportMany]
        public IEnumerable<ISystemTextProvider> Providers { get; private set; }
    }
}
