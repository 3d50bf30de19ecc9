using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Zenranix.Modeler.Plugins;

namespace Zenranix.Modeler.Common
{
    [Export(typeof (IPlugin))]
    public class FindQueryRegistry : PluginBase<FindQueryRegistry>
    {
        /// <summary>
        /// Filled by MEF with every exported IFindQuery, so adding a query needs only an Export
        /// attribute on it.
        /// </summary>
        [ImportMany]
        private IEnumerable<IFindQuery> FindQueries { get; set; }

        public IList<IFindQuery> Queries
        {
            // Returns a new list on each call; changing it does not affect the imported set.
            get { return FindQueries.ToList(); }
        }

        /// <summary>
        /// Gets the query that is assignable to the given type.
        /// </summary>
        /// <typeparam name="T">The type that the result must be assignable to.</typeparam>
        /// <returns>The type if that is possible, null otherwise.</returns>
        public T GetQuery<T>() where T : IFindQuery
        {
            // When several queries match T, the first in import order is returned; null when none
            // match.
            return FindQueries.OfType<T>().FirstOrDefault();
        }
    }
}
