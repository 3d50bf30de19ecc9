/*
 * Status row marking a storage unit as moved; everything else comes from UnitStatusItem.
 */
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.VersionControl.Status
{
	public class MovedStatusItem : UnitStatusItem
	{
		public MovedStatusItem(IStorageUnit unit) : base(unit) { }

		public override ProjectStatusKind Status { get { return ProjectStatusKind.Moved; } }
	}
}
