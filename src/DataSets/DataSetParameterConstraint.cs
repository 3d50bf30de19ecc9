/*
 * Abstract base for the constraints a DataSetParameter owns. Both hooks do nothing here, and
 * subclasses override them to report usages and problems when the parameter walks its constraint
 * list.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.OldGrid;

namespace Zenranix.Modeler.DataSets
{
    [ModelClass("DataSets", "DataSetParameterConstraint")]
    public abstract class DataSetParameterConstraint : DocumentObject<DataSetParameter>
    {
        public DataSetParameterConstraint(DataSetParameter container) : base(container)
        {
        }

        public virtual void CollectUsages(Usages usages)
        {
        }

        public virtual void Check(Problems problems)
        {
        }
    }
}
