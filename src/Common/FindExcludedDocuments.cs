/*
 * MEF-exported find query that lists every document in the user modules whose Excluded flag is
 * set.
 */
using System.ComponentModel.Composition;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.Common
{
	[Export(typeof(IFindQuery))]
	public class FindExcludedDocuments : FindQueryBase
	{
		#region Implementation of IFindQuery

		public override string Name
		{
			get { return "excluded documents"; }
		}

		public override string Info
		{
			get { return "Searches for documents that are excluded from the project. Excluded documents " +
					"are neither checked for errors nor deployed."; }
		}

		public override FindResultSet PerformQuery(IProject project)
		{
			var resultSet = new FindResultSet();
			foreach (IModule module in project.UserModules)
				foreach (var document in module.GetDocuments(p => true, true))
				{
					if (document.Excluded)
						resultSet.Add(document);
				}
			return resultSet;
		}
		#endregion
	}
}
