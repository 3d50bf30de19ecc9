/*
 * Stores a numeric range constraint for a data set parameter as a begin bound and an end bound.
 * Each bound is kept as text with a flag that says whether it applies. All four values go through
 * undo-aware wrappers and are saved with the document. ToString describes which bounds apply, and
 * the grid shows that text in its Range column.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.OldGrid;

namespace Zenranix.Modeler.DataSets
{
    [ModelClass("DataSets", "DataSetNumericConstraint")]
    public class DataSetNumericConstraint : DataSetParameterConstraint
    {
        private readonly UndoAware<string> begin;
        private readonly UndoAware<bool> applyBegin;
        private readonly UndoAware<string> end;
        private readonly UndoAware<bool> applyEnd;

        public DataSetNumericConstraint(DataSetParameter container) : base(container)
        {
            // A new constraint has both bounds set to "0" and both switched on, so it reads "0 to
            // 0" until edited.
            begin = new UndoAware<string>(this, "0");
            applyBegin = new UndoAware<bool>(this, true);
            end = new UndoAware<string>(this, "0");
            applyEnd = new UndoAware<bool>(this, true);
        }

        [GridEditorColumn("Range", 10, false)]
        public string GridText
        {
            get { return this.ToString(); }
        }

        [ModelPropertyAttribute("_Begin", RetentionType.Document)]
        internal string Begin
        {
            get { return begin.Value; }
            set { UndoManager.PropDo(this, "begin", () => begin.Value = value); }
        }

        [ModelPropertyAttribute("ApplyBegin", RetentionType.Document)]
        internal bool ApplyBegin
        {
            get { return applyBegin.Value; }
            set { UndoManager.PropDo(this, "apply begin", () => applyBegin.Value = value); }
        }
        [ModelPropertyAttribute("_End", RetentionType.Document)]
        internal string End
        {
            get { return end.Value; }
            set { UndoManager.PropDo(this, "end", () => end.Value = value); }
        }

        [ModelPropertyAttribute("ApplyEnd", RetentionType.Document)]
        internal bool ApplyEnd
        {
            get { return applyEnd.Value; }
            set { UndoManager.PropDo(this, "apply end", () => applyEnd.Value = value); }
        }

        public override string ToString()
        {
            NumberFormatInfo numberFormats = DoubleUtil.InvariantNumberFormatInfo;

            // The flags pick the wording. With begin 5 and end 10, both flags give "5 to 10", only
            // ApplyBegin gives "5 or greater" and only ApplyEnd gives "Less than 10".
            if (ApplyBegin && ApplyEnd)
            {
                return String.Format("{0} to {1}", Begin.ToString(numberFormats),
                                     End.ToString(numberFormats));
            }
            if (ApplyBegin)
            {
                return String.Format("{0} or greater", Begin.ToString(numberFormats));
            }
            if (ApplyEnd)
            {
                return String.Format("Less than {0}", End.ToString(numberFormats));
            }

            // With neither flag set, the text is "All numbers" whatever the stored bounds are.
            return String.Format("All numbers", Begin.ToString(numberFormats));
        }
    }
}
