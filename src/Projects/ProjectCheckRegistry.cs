/*
 * Collects all exported project checks and splits them by whether they run before or after usage
 * checking, with each group sorted by ascending Weight.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Zenranix.Modeler.Plugins;

namespace Zenranix.Modeler.Projects
{
    [Export(typeof(IPlugin))]
    class ProjectCheckRegistry : PluginBase<ProjectCheckRegistry>
    {
        [ImportMany]
        private IEnumerable<IProjectCheck> Checks { get; set; }

        public IEnumerable<IProjectCheck> BeforeCheckUsages
        {
            // This is recomputed on each access, because the query is lazy.
            get { return Checks.Where(c => c.CheckOrder == CheckOrder.BeforeCheckUsages).OrderBy(c => c.Weight); }
        }

        public IEnumerable<IProjectCheck> AfterCheckUsages
        {
            get {
                return Checks.Where(c => c.CheckOrder == CheckOrder.AfterCheckUsages).OrderBy(c => c.Weight);
            }
        }
    }
}
