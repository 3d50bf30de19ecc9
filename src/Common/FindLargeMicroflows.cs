/*
 * MEF-exported find query that lists microflows whose count of microflow objects is at least a
 * threshold the user sets. CollectControls binds a numeric field to that threshold, and
 * PerformQuery reads it when the search runs.
 */
using System.ComponentModel.Composition;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Common
{
	[Export(typeof(IFindQuery))]
	public class FindLargeMicroflows : FindQueryBase
	{
		/// <summary>
		/// The threshold defaults to 25 and is kept on this instance, so the last value entered
		/// carries over between searches.
		/// </summary>
		private int minimumMicroflowObjectCount = 25;

		#region Implementation of IFindQuery

		public override string Name
		{
			get { return "large microflows"; }
		}

		public override string Info
		{
			get { return "Searches for all microflows that are of the specified size, " +
					"where size is determined by counting the amount of activities."; }
		}

		public override void CollectControls(FormSpec form)
		{
			// The field accepts values from 1 to int.MaxValue in steps of 1, and it reads and
			// writes the threshold through these lambdas.
			form.AddNumericUpDown("Minimum number of activities", 1, int.MaxValue, 1).
				Get(() => minimumMicroflowObjectCount).
				Set(v => minimumMicroflowObjectCount = v);
		}
		
		public override FindResultSet PerformQuery(Core.IProject project)
		{
			var resultSet = new FindResultSet("Number of activities");
			foreach (Module module in project.UserModules)
				foreach (MicroflowBase microflow in module.GetDocuments<MicroflowBase>(false))
				{
					int amount = microflow.GetAllMicroFlowObjects(true).Count;
					// The comparison is inclusive: with a threshold of 25, a microflow with
					// exactly 25 objects is listed, and its count appears in the "Number of
					// activities" column.
					if (amount >= minimumMicroflowObjectCount)
						resultSet.Add(microflow, microflow, amount.ToString());
				}

			return resultSet;
		}

		#endregion
	}
}
