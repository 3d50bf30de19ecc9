using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility.Grids
{
    /// <summary>
    /// A column of a grid with rows of type T, as GridConfig sees it: it makes the DataGridView
    /// column and converts between a row object and the value of its cell.
    /// </summary>
    public abstract class GridColumn<T>
    {
        protected GridColumn(string caption, int width)
        {
            Caption = caption;
            Width = width;
        }

        internal string Caption { get; }
        internal int Width { get; }
        internal bool IsFixedWidth { get; set; }
        internal bool IsFrozen { get; set; }
        internal bool Wraps { get; set; }
        internal bool? SortAscending { get; set; }
        internal Func<T, bool> EditableCondition { get; set; }
        internal Func<T, Color> BackColorGetter { get; set; }
        internal Func<T, Color> ForeColorGetter { get; set; }
        internal Func<T, string> ToolTipGetter { get; set; }

        internal abstract bool HasSetter { get; }

        /// <summary>Image columns cannot be sorted: images do not compare.</summary>
        internal virtual bool Sortable
        {
            get { return true; }
        }

        internal bool IsEditable(T row)
        {
            return HasSetter && (EditableCondition == null || EditableCondition(row));
        }

        internal DataGridViewColumn CreateColumn()
        {
            var column = CreateDataGridViewColumn();
            column.HeaderText = Caption;
            if (IsFixedWidth)
            {
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                column.Width = GraphicsUtil.FixForDpi(Width);
                column.Resizable = DataGridViewTriState.False;
            }
            else
            {
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                column.FillWeight = Math.Max(1, Width);
                column.MinimumWidth = 5;
            }
            column.Frozen = IsFrozen;
            if (Wraps)
                column.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            return column;
        }

        protected abstract DataGridViewColumn CreateDataGridViewColumn();

        internal abstract object GetCellValue(T row);

        /// <summary>Passes the value the user put in the cell to the column's setter.</summary>
        internal abstract void SetFromCell(T row, object cellValue);
    }

    /// <summary>
    /// The settings every kind of column shares; each returns the column, so they can be chained.
    /// </summary>
    public abstract class GridColumn<T, TValue, TColumn> : GridColumn<T>
        where TColumn : GridColumn<T, TValue, TColumn>
    {
        private Action<T, TValue> setter;

        protected GridColumn(string caption, int width) : base(caption, width)
        {
        }

        internal override bool HasSetter
        {
            get { return setter != null; }
        }

        /// <summary>Makes the cells editable; an edit calls the setter with the row and the new value.</summary>
        public TColumn Set(Action<T, TValue> set)
        {
            setter = set;
            return (TColumn)this;
        }

        /// <summary>Limits editing (of a column with a setter) to the rows the condition holds for.</summary>
        public TColumn Editable(Func<T, bool> condition)
        {
            EditableCondition = condition;
            return (TColumn)this;
        }

        /// <summary>The width is in pixels and the user cannot change it; otherwise widths are proportions.</summary>
        public TColumn FixedWidth(bool fixedWidth = true)
        {
            IsFixedWidth = fixedWidth;
            return (TColumn)this;
        }

        /// <summary>The column stays in view when the grid scrolls horizontally.</summary>
        public TColumn Frozen(bool frozen = true)
        {
            IsFrozen = frozen;
            return (TColumn)this;
        }

        /// <summary>The rows are sorted on this column when the grid is filled.</summary>
        public TColumn Sort(bool ascending = true)
        {
            SortAscending = ascending;
            return (TColumn)this;
        }

        /// <summary>Long contents wrap, and rows grow to show them.</summary>
        public TColumn WrapContents(bool wrap = true)
        {
            Wraps = wrap;
            return (TColumn)this;
        }

        public TColumn BackColor(Func<T, Color> getColor)
        {
            BackColorGetter = getColor;
            return (TColumn)this;
        }

        public TColumn ForeColor(Func<T, Color> getColor)
        {
            ForeColorGetter = getColor;
            return (TColumn)this;
        }

        public TColumn ToolTip(Func<T, string> getToolTip)
        {
            ToolTipGetter = getToolTip;
            return (TColumn)this;
        }

        internal override void SetFromCell(T row, object cellValue)
        {
            if (setter != null)
                setter(row, FromCellValue(cellValue));
        }

        protected abstract TValue FromCellValue(object cellValue);
    }

    public class TextColumn<T> : GridColumn<T, string, TextColumn<T>>
    {
        private readonly Func<T, object> getter;

        internal TextColumn(string caption, int width, Func<T, object> getter) : base(caption, width)
        {
            this.getter = getter;
        }

        protected override DataGridViewColumn CreateDataGridViewColumn()
        {
            return new DataGridViewTextBoxColumn();
        }

        internal override object GetCellValue(T row)
        {
            var value = getter(row);
            return value == null ? "" : value.ToString();
        }

        protected override string FromCellValue(object cellValue)
        {
            return cellValue == null ? "" : cellValue.ToString();
        }
    }

    public class NumberColumn<T> : GridColumn<T, long, NumberColumn<T>>
    {
        private readonly Func<T, long> getter;

        internal NumberColumn(string caption, int width, Func<T, long> getter) : base(caption, width)
        {
            this.getter = getter;
        }

        protected override DataGridViewColumn CreateDataGridViewColumn()
        {
            var column = new DataGridViewTextBoxColumn { ValueType = typeof(long) };
            column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            return column;
        }

        internal override object GetCellValue(T row)
        {
            return getter(row);
        }

        protected override long FromCellValue(object cellValue)
        {
            return Convert.ToInt64(cellValue);
        }
    }

    public class CheckBoxColumn<T> : GridColumn<T, bool, CheckBoxColumn<T>>
    {
        private readonly Func<T, bool> getter;

        internal CheckBoxColumn(string caption, int width, Func<T, bool> getter) : base(caption, width)
        {
            this.getter = getter;
        }

        protected override DataGridViewColumn CreateDataGridViewColumn()
        {
            return new DataGridViewCheckBoxColumn();
        }

        internal override object GetCellValue(T row)
        {
            return getter(row);
        }

        protected override bool FromCellValue(object cellValue)
        {
            return cellValue is bool && (bool)cellValue;
        }
    }

    public class ImageColumn<T> : GridColumn<T, Image, ImageColumn<T>>
    {
        private readonly Func<T, Image> getter;

        internal ImageColumn(string caption, int width, Func<T, Image> getter) : base(caption, width)
        {
            this.getter = getter;
        }

        internal override bool Sortable
        {
            get { return false; }
        }

        protected override DataGridViewColumn CreateDataGridViewColumn()
        {
            var column = new DataGridViewImageColumn { ImageLayout = DataGridViewImageCellLayout.Normal };
            // A row without an image shows an empty cell rather than the "missing image" cross.
            column.DefaultCellStyle.NullValue = null;
            return column;
        }

        internal override object GetCellValue(T row)
        {
            return getter(row);
        }

        protected override Image FromCellValue(object cellValue)
        {
            return cellValue as Image;
        }
    }

    /// <summary>
    /// A column whose cells choose from a fixed list of captioned values; the cell shows the
    /// caption of the row's value.
    /// </summary>
    public class DropDownColumn<T, TValue> : GridColumn<T, TValue, DropDownColumn<T, TValue>>
    {
        private readonly List<KeyValuePair<string, TValue>> items;
        private readonly Func<T, TValue> getter;

        internal DropDownColumn(string caption, int width, IEnumerable<KeyValuePair<string, TValue>> items, Func<T, TValue> getter)
            : base(caption, width)
        {
            this.items = items.ToList();
            this.getter = getter;
        }

        protected override DataGridViewColumn CreateDataGridViewColumn()
        {
            var column = new DataGridViewComboBoxColumn
            {
                DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton,
                FlatStyle = FlatStyle.Flat
            };
            foreach (var item in items)
                column.Items.Add(item.Key);
            return column;
        }

        internal override object GetCellValue(T row)
        {
            var value = getter(row);
            foreach (var item in items)
            {
                if (Equals(item.Value, value))
                    return item.Key;
            }
            return null;
        }

        protected override TValue FromCellValue(object cellValue)
        {
            var caption = cellValue as string;
            foreach (var item in items)
            {
                if (item.Key == caption)
                    return item.Value;
            }
            return default(TValue);
        }
    }
}
