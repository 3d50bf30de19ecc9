using System.Collections.Generic;
using System.ComponentModel.Composition;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.VersionControl.Status
{
    /// <summary>
    /// MEF plugin registry whose Plugins property holds every exported IStatusDifferPlugin after
    /// composition.
    /// </summary>
    [Export(typeof(IPlugin))]
    public class StatusDifferPluginRegistry : PluginBase<StatusDifferPluginRegistry>
    {
        [ImportMany]
        public IEnumerable<IStatusDifferPlugin> Plugins { get; private set; }
    }
}
