/*
 * Declares a named find query with info and search text. It adds its input controls to a form,
 * checks the search into a Result, and runs against a project to give a FindResultSet.
 */
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Common
{
	public interface IFindQuery
	{
		string Name { get; }
		string Info { get; }
		string SearchText { get; }

		void CollectControls(FormSpec form);

		Result ValidateSearch();

		FindResultSet PerformQuery(IProject project);
	}
}
