/*
 * Abstract base for the part of a DataSet that supplies its columns; subclasses report column
 * names and types, collect usages and add their own check problems.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.DataSets
{
    [ModelClass("DataSets", "DataSetSource")]
    public abstract class DataSetSource : DocumentObject<DataSet>
    {
        public DataSetSource(DataSet container)
            : base(container)
        {
        }

        public abstract List<string> GetColumnNames();

        public abstract void CollectUsages(Usages usages);

        public abstract void Check(Problems problems);

        public abstract IEnumerable<DataType> GetColumnTypes();
    }
}
