/*
 * Stores a date and time range constraint for a data set parameter as a modifier and a length.
 * Both values sit in undo-aware wrappers, so changes go through the undo manager and are saved
 * with the document. ToString turns the pair into the text shown in the grid's Range column.
 */
using System;
using System.Linq;

using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.OldGrid;

namespace Zenranix.Modeler.DataSets
{
    [ModelClass("DataSets", "DataSetDateTimeConstraint")]
    public class DataSetDateTimeConstraint : DataSetParameterConstraint
    {
        private readonly UndoAware<DateTimeIntervalModifier> modifier;
        private readonly UndoAware<DateTimeIntervalLength> length;

        public DataSetDateTimeConstraint(DataSetParameter container) : base(container)
        {
            // The defaults are Last and Month, so a new constraint reads "Last month" until it is
            // edited.
            this.modifier = new UndoAware<DateTimeIntervalModifier>(this, DateTimeIntervalModifier.Last);
            this.length = new UndoAware<DateTimeIntervalLength>(this, DateTimeIntervalLength.Month);
        }

        [ModelPropertyAttribute("Modifier", RetentionType.Document)]
        public DateTimeIntervalModifier Modifier
        {
            get { return modifier.Value; }
            set { UndoManager.PropDo(this, "modifier", () => modifier.Value = value); }
        }

        [ModelPropertyAttribute("Length", RetentionType.Document)]
        public DateTimeIntervalLength Length
        {
            get { return length.Value; }
            set { UndoManager.PropDo(this, "length", () => length.Value = value); }
        }

        [GridEditorColumn("Range", 100, false)]
        public string GridText
        {
            get { return this.ToString(); }
        }

        public override string ToString()
        {
            // Past, Future and Always describe the whole range on their own, so the length is
            // dropped. Any other modifier is followed by the lowercased length, for example Last
            // with Month gives "Last month".
            switch (Modifier)
            {
                case DateTimeIntervalModifier.Past:
                case DateTimeIntervalModifier.Future:
                case DateTimeIntervalModifier.Always:
                    return Modifier.ToString();
                default:
                    return string.Format("{0} {1}", Modifier, Length.ToString()
                        .ToLowerInvariant());
            }
        }
    }
}
