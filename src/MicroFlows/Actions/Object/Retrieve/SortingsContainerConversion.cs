/*
 * One-time conversion that moves the old sortings of each DatabaseRetrieveSource in the project
 * into its Sortings container; each sorting is given the container before it is added, and the old
 * collection is emptied afterwards so the items are held only in the new place.
 */
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.Conversions;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve
{
	class SortingsContainerConversion : IOneTimeConversion
	{
		public string Name { get { return "ConvertSortingsContainer"; } }

		public void Convert(Core.IProject project)
		{
			foreach (DatabaseRetrieveSource entitySource in project.GetAllStorageObjects<DatabaseRetrieveSource>())
			{
				foreach (RetrieveSorting sortExpression in entitySource.OldSortings)
				{
					sortExpression.Container = entitySource.Sortings;
					entitySource.Sortings.Sortings.Add(sortExpression);
				}
				entitySource.OldSortings.Clear();
			}
		}
	}
}
