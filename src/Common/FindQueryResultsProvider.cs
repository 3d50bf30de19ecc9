/*
 * Runs a find query against the currently open project with the resolve cache switched on during
 * the query, and exposes the query's search text.
 */
using Zenranix.Modeler.Main;

namespace Zenranix.Modeler.Common
{
	public class FindQueryResultsProvider : IFindResultsProvider
	{
		private readonly IFindQuery query;

		public FindQueryResultsProvider(IFindQuery query)
		{
			this.query = query;
		}

		public string SearchText
		{
			get { return this.query.SearchText; }
		}

		public FindResultSet GetFindResults()
		{
			try
			{
				ResolveCache.Instance.Enable(null);
				return this.query.PerformQuery(ModelerGui.Instance.Project);
			}
			finally
			{
				// The cache is switched off in finally, so it does not stay on when the query
				// throws.
				ResolveCache.Instance.Disable();
			}
		}
	}
}
