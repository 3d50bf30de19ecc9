/*
 * Base for status items of conflicted units; MarkAsResolved hands the unit and the subclass's
 * Status kind to RevUtil.
 */
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.VersionControl.Status
{
	public abstract class ConflictStatusItem : UnitStatusItem
	{
		protected ConflictStatusItem(IStorageUnit unit)
			: base(unit)
		{
		}

		public void MarkAsResolved()
		{
			RevUtil.MarkAsResolved(unit, Status);
		}
	}
}
