/*
 * A data set source whose columns are defined in the model, kept in an undo-aware list owned by
 * this object. Names and types are read straight from that list, and Check reports repeated names
 * before letting each column check itself.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Undo;
using System.Linq;

namespace Zenranix.Modeler.DataSets
{
    [ModelClass("DataSets", "JavaDataSetSource")]
    public class JavaDataSetSource : DataSetSource
    {
        private readonly UndoAwareList<DataSetColumn> columns;

        public JavaDataSetSource(DataSet container) : base(container)
        {
            this.columns = new UndoAwareList<DataSetColumn>(this);
        }

        [ModelProperty("Columns", RetentionType.OwnMembers)]
        public SimpleUndoAwareList<DataSetColumn> Columns
        {
            // Each read wraps the same underlying list in a new wrapper.
            get { return new SimpleUndoAwareList<DataSetColumn>(this.columns); }
        }

        public override List<string> GetColumnNames()
        {
            return this.columns.Select(c => c.Name).ToList();
        }

        public override void CollectUsages(Usages usages)
        {
            foreach (DataSetColumn column in Columns)
            {
                column.CollectUsages(usages);
            }
        }

        public override void Check(Problems problems)
        {
            // Names compare ignoring case, so Id and ID count as duplicates.
            foreach (string name in this.GetColumnNames().Duplicates(s => s, System.StringComparer.InvariantCultureIgnoreCase))
            {
                problems.AddError("Duplicate column name '{0}'.", name).At(this);
            }

            foreach (DataSetColumn column in Columns)
            {
                column.Check(problems);
            }
        }

        public override IEnumerable<DataType> GetColumnTypes()
        {
            // Deferred, so the types reflect the list when enumerated.
            return Columns.Select(c => c.Type);
        }
    }
}
