/*
 * Supplies a FindResultSet along with a SearchText string.
 */
namespace Zenranix.Modeler.Common
{
	public interface IFindResultsProvider
	{
		string SearchText { get; }

		FindResultSet GetFindResults();
	}
}
