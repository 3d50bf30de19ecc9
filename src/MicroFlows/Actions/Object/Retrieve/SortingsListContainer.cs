/*
 * Declares ascending and descending sort order, plus a sort container that supplies its member
 * tree configuration and says whether virtual attributes are allowed.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using System.Windows.Forms;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve
{
	public enum SortOrderEnum
	{
		Ascending,
		[UsedImplicitly]
		Descending
	}

	public interface ISortingsListContainer : IEntityContainer
	{
		MemberTreeConfig MemberTreeConfig { get; }
		bool AllowVirtualAttribute { get; }
	}
}
