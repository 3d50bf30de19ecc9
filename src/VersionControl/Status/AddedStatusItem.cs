/*
 * Status entry for a storage unit newly added to the project; it fixes the kind to Added and
 * inherits the rest from UnitStatusItem.
 */
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.VersionControl.Status
{
    public class AddedStatusItem : UnitStatusItem
    {
        public AddedStatusItem(IStorageUnit unit)
            : base(unit)
        {
        }

        public override ProjectStatusKind Status
        {
            get { return ProjectStatusKind.Added; }
        }
    }
}
