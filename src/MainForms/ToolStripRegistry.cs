/*
 * Plugin that gathers every MEF-exported toolstrip provider and hands them out ordered by Weight,
 * lowest first.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Zenranix.Modeler.Plugins;

namespace Zenranix.Modeler.MainForms
{
    [Export(typeof(IPlugin))]
    class ToolStripRegistry : PluginBase<ToolStripRegistry>
    {
        [ImportMany]
        private IEnumerable<IToolStripProvider> MefProviders
        {
            get; set;
        }

        public IEnumerable<IToolStripProvider> Providers
        {
            // Sorting runs on every read, so each call gives the imported providers in weight
            // order.
            get { return MefProviders.OrderBy(p => p.Weight); }
        }
    }
}
