/*
 * Find query that lists each Create action held by an action activity in any microflow of the
 * project's user modules, one result per action.
 */
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using CreateAction = Zenranix.Modeler.MicroFlows.Actions.Object.Create.CreateAction;

namespace Zenranix.Modeler.Common.Find.Queries
{
	internal class FindPersistentCreateActions : FindQueryBase
	{
		public override string Name
		{
			get { return "persistent create actions"; }
		}

		public override string Info
		{
			// Reading Info throws NotSupportedException, so this query offers no description text.
			get { throw new System.NotSupportedException(); }
		}

		public override FindResultSet PerformQuery(Core.IProject project)
		{
			var resultSet = new FindResultSet("Element");

			var allMicroflows = project.UserModules.SelectMany(module => module.GetDocuments<MicroflowBase>(false));
			foreach (var microflow in allMicroflows)
			    foreach (var action in microflow.GetAll<ActionActivity>().Where(aa => aa.Action is CreateAction)
                    .Select(aa => aa.Action))
			        resultSet.Add(new FindResult(microflow, action, action.TypeAndName()));

			return resultSet;
		}
	}
}
