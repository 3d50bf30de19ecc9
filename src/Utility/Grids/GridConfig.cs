/*
 * Collects the columns and tool buttons that the callback of Grid.Init adds, then does the grid's
 * work for rows of type T. Build turns that configuration into DataGridView columns and tool strip
 * items and subscribes to the view's events; each Rebuild fills the rows again from getItems,
 * keeping the selection, the sort and the scroll position. A cell edit goes from
 * View_CellValueChanged to the column's setter, and AfterEdit then refreshes every row. Button
 * clicks go through Press, which first commits any pending edit and then checks the button against
 * the current selection. The filling flag and lastSelection are shared by all these paths: filling
 * silences the view's events while the code changes rows itself, and lastSelection lets listeners
 * hear only of real selection changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility.Grids
{
    /// <summary>
    /// The configuration of a Grid with rows of type T, given to the callback of Grid.Init: the
    /// columns (each a getter, optionally a setter), the tool buttons and the grid's behaviour. It
    /// also does the grid's work for that row type: filling the rows, passing cell edits to the
    /// setters and running the buttons on the selected rows.
    /// </summary>
    public class GridConfig<T> : IGridConfig
    {
        /// <summary>
        /// The owning grid, which supplies the DataGridView and the tool strip, rebuilds and
        /// re-selects, and runs the deferred BeginInvoke work.
        /// </summary>
        private readonly Grid grid;
        /// <summary>
        /// Read anew on every Rebuild and by the move buttons' rule; a null result counts as an
        /// empty list when the rows are filled.
        /// </summary>
        private readonly Func<IEnumerable<T>> getItems;
        /// <summary>
        /// The position in this list is also the column's index in the DataGridView, because Build
        /// adds the columns in this order; FillRow and View_CellValueChanged rely on that match.
        /// </summary>
        private readonly List<GridColumn<T>> columns = new List<GridColumn<T>>();
        // A null entry stands for a separator.
        private readonly List<GridToolButton<T>> buttons = new List<GridToolButton<T>>();
        /// <summary>
        /// Null until Build runs. Grid.Init calls Build before its first Rebuild, so the other
        /// members can use it from then on.
        /// </summary>
        private DataGridView view;
        /// <summary>
        /// True while this code changes rows, cell values or the selection itself.
        /// View_SelectionChanged and View_CellValueChanged return at once while it is set, so these
        /// changes never reach the setters or the listeners.
        /// </summary>
        private bool filling;
        /// <summary>
        /// True from Build until Detach. Queued BeginInvoke work checks it, so a configuration that
        /// a later Init has replaced does nothing when that work runs.
        /// </summary>
        private bool attached;
        private bool readOnly;
        /// <summary>
        /// The selection last reported to listeners. It starts empty, so the first non-empty
        /// selection is reported; Reselect also restores the selection from it.
        /// </summary>
        private List<T> lastSelection = new List<T>();

        internal GridConfig(Grid grid, Func<IEnumerable<T>> getItems)
        {
            this.grid = grid;
            this.getItems = getItems;
            // Build reads MultiSelect, FullRowSelect, EditOnEnter and ShowToolbar only once, so
            // the Init callback must set them. EnableSort and ReadOnlyCellMarkMode are also read
            // on every fill.
            MultiSelect = true;
            FullRowSelect = true;
            ShowToolbar = true;
            EditOnEnter = true;
            EnableSort = true;
            ReadOnlyCellMarkMode = ReadOnlyCellMarkMode.BackColor;
        }

        public bool MultiSelect { get; set; }
        public bool FullRowSelect { get; set; }
        public bool ShowToolbar { get; set; }
        /// <summary>An editable cell starts editing as soon as it becomes the current cell.</summary>
        public bool EditOnEnter { get; set; }
        public bool EnableSort { get; set; }
        public ReadOnlyCellMarkMode ReadOnlyCellMarkMode { get; set; }

        /// <summary>Raised with the selected rows whenever the selection changes.</summary>
        public event Action<List<T>> SelectionChanged;

        /// <summary>Raised with the selected rows on a double click or Enter on a row.</summary>
        public event Action<List<T>> RowsActivated;

        /// <summary>
        /// Raised on a right click on a row with the row and the (empty) item list of the context
        /// menu; the menu is shown if the handlers add items.
        /// </summary>
        public event Action<T, List<ToolStripItem>> ContextMenuShowing;

        public Grid GetUnderlyingGrid()
        {
            return grid;
        }

        /// <summary>No cell can be edited and only the edit buttons work (for forms that are not editable).</summary>
        internal void MakeReadOnly()
        {
            readOnly = true;
        }

        #region Columns

        public TextColumn<T> AddTextColumn(string caption, int width, Func<T, object> getter)
        {
            return AddColumn(new TextColumn<T>(caption, width, getter));
        }

        public NumberColumn<T> AddNumberColumn(string caption, int width, Func<T, long> getter)
        {
            return AddColumn(new NumberColumn<T>(caption, width, getter));
        }

        public CheckBoxColumn<T> AddCheckBoxColumn(string caption, int width, Func<T, bool> getter)
        {
            return AddColumn(new CheckBoxColumn<T>(caption, width, getter));
        }

        public ImageColumn<T> AddImageColumn(string caption, int width, Func<T, Image> getter)
        {
            return AddColumn(new ImageColumn<T>(caption, width, getter));
        }

        public DropDownColumn<T, TValue> AddDropDownColumn<TValue>(string caption, int width,
            IEnumerable<KeyValuePair<string, TValue>> items, Func<T, TValue> getter)
        {
            return AddColumn(new DropDownColumn<T, TValue>(caption, width, items, getter));
        }

        /// <summary>A drop-down of all values of the enumeration TEnum.</summary>
        public DropDownColumn<T, TEnum> AddDropDownEnumColumn<TEnum>(string caption, int width, Func<T, TEnum> getter)
            where TEnum : struct
        {
            // Boxing through object is needed because TEnum is only constrained to struct.
            // Captions appear in the order Enum.GetValues returns the values.
            var items = Enum.GetValues(typeof(TEnum)).Cast<TEnum>()
                .Select(v => new KeyValuePair<string, TEnum>(EnumUtil.GetCaption((Enum)(object)v), v));
            return AddDropDownColumn(caption, width, items, getter);
        }

        /// <summary>
        /// Only records the column; its DataGridView column is made in Build. It returns the
        /// concrete type so that the caller can chain Set, Sort and the other settings.
        /// </summary>
        private TColumn AddColumn<TColumn>(TColumn column) where TColumn : GridColumn<T>
        {
            columns.Add(column);
            return column;
        }

        #endregion

        #region Tool buttons

        /// <summary>Creates a row with create (null means cancelled) and selects it.</summary>
        public GridToolButton<T> AddToolNewButton(Func<T> create)
        {
            // The resource is read inside a lambda, so StandardImage can turn a missing resource
            // into a button that shows text only.
            return AddCreateButton("New", StandardImage(() => Properties.Resources.New), create);
        }

        /// <summary>Like New, for lists the user adds existing things to.</summary>
        public GridToolButton<T> AddToolAddButton(Func<T> add)
        {
            return AddCreateButton("Add", StandardImage(() => Properties.Resources.Add), add);
        }

        /// <summary>Adds any number of rows with add and selects them.</summary>
        public GridToolButton<T> AddToolAddManyButton(Func<IEnumerable<T>> add)
        {
            return AddButton("Add", StandardImage(() => Properties.Resources.Add), null, selection =>
            {
                // A null result counts as no rows. ToList reads the sequence once, before Rebuild
                // reads the list; an empty result makes SelectRows leave the selection alone.
                var added = (add() ?? Enumerable.Empty<T>()).ToList();
                grid.Rebuild();
                SelectRows(added);
            });
        }

        public GridToolButton<T> AddToolEditButton(Action<T> edit)
        {
            return AddToolEditButton(edit, "Edit", StandardImage(() => Properties.Resources.Edit));
        }

        public GridToolButton<T> AddToolEditButton(Action<T> edit, string caption)
        {
            return AddToolEditButton(edit, caption, StandardImage(() => Properties.Resources.Edit));
        }

        /// <summary>Edits the single selected row; an edit button is the default button.</summary>
        public GridToolButton<T> AddToolEditButton(Action<T> edit, string caption, Image image)
        {
            // The action reads selection[0], so it relies on RequireSingle, given here as the
            // button's rule, being checked when Press runs it.
            var button = AddButton(caption, image, RequireSingle, selection =>
            {
                edit(selection[0]);
                grid.Rebuild();
            }).DefaultButton();
            button.ChangesRows = false;
            return button;
        }

        public GridToolButton<T> AddToolDeleteButton(Action<T> delete)
        {
            // Each selected object goes to delete in turn, top row first, because the selection is
            // ordered by row index.
            return AddRemovingButton("Delete", StandardImage(() => Properties.Resources.Delete), selection => selection.ForEach(delete));
        }

        public GridToolButton<T> AddToolRemoveButton(Action<T> remove)
        {
            return AddRemovingButton("Remove", StandardImage(() => Properties.Resources.Remove), selection => selection.ForEach(remove));
        }

        public GridToolButton<T> AddToolDeleteManyButton(Action<List<T>> delete)
        {
            return AddRemovingButton("Delete", StandardImage(() => Properties.Resources.Delete), delete);
        }

        public GridToolButton<T> AddToolMoveUpButton(Action<T> moveUp)
        {
            return AddMoveButton("Move up", StandardImage(() => Properties.Resources.MoveUp), moveUp, -1);
        }

        public GridToolButton<T> AddToolMoveDownButton(Action<T> moveDown)
        {
            return AddMoveButton("Move down", StandardImage(() => Properties.Resources.MoveDown), moveDown, +1);
        }

        public GridToolButton<T> AddToolCustomButton(string caption, Action<List<T>> action)
        {
            return AddToolCustomButton(caption, action, null);
        }

        /// <summary>Runs action on the selected rows (possibly none) and rebuilds the grid.</summary>
        public GridToolButton<T> AddToolCustomButton(string caption, Action<List<T>> action, Image image)
        {
            return AddButton(caption, image, null, selection =>
            {
                action(selection);
                grid.Rebuild();
            });
        }

        public void AddToolSeparator()
        {
            buttons.Add(null);
        }

        private GridToolButton<T> AddCreateButton(string caption, Image image, Func<T> create)
        {
            return AddButton(caption, image, null, selection =>
            {
                var created = create();
                if (created == null)
                    return;
                grid.Rebuild();
                SelectObject(created);
            });
        }

        /// <summary>After removing, the row that took the place of the first removed row is selected.</summary>
        private GridToolButton<T> AddRemovingButton(string caption, Image image, Action<List<T>> remove)
        {
            return AddButton(caption, image, RequireAny, selection =>
            {
                // The smallest selected row index, or 0 when none is selected; DefaultIfEmpty
                // keeps Min from throwing on an empty list. Example: rows 2 and 5 of 8 are
                // removed, 6 rows remain and row 2 (formerly row 3) is selected. When the removed
                // rows were the last ones, Math.Min moves the selection to the new last row. An
                // empty grid gives -1, which SelectRowAt ignores.
                var index = SelectedRows().Select(r => r.Index).DefaultIfEmpty(0).Min();
                remove(selection);
                grid.Rebuild();
                grid.SelectRowAt(Math.Min(index, view.RowCount - 1));
            });
        }

        private GridToolButton<T> AddMoveButton(string caption, Image image, Action<T> move, int direction)
        {
            // The position is taken from the list order of getItems, not from the displayed order,
            // which may be sorted. Example: with 4 items, the item at index 0 moving by -1 gives
            // target -1, and the item at index 3 moving by +1 gives target 4; both are refused.
            Func<List<T>, string> rule = selection =>
            {
                var single = RequireSingle(selection);
                if (single != null)
                    return single;
                var items = getItems().ToList();
                var index = items.IndexOf(selection[0]);
                var target = index + direction;
                return target < 0 || target >= items.Count ? "the row cannot move further" : null;
            };
            return AddButton(caption, image, rule, selection =>
            {
                move(selection[0]);
                grid.Rebuild();
                // Once the list is rebuilt, the moved object is selected again at its new row, and
                // listeners are told.
                SelectObject(selection[0]);
            });
        }

        private GridToolButton<T> AddButton(string caption, Image image, Func<List<T>, string> selectionRule, Action<List<T>> action)
        {
            var button = new GridToolButton<T>(caption, image, selectionRule, action);
            buttons.Add(button);
            return button;
        }

        /// <summary>
        /// These selection rules return null when the button may act, or else the reason it may
        /// not.
        /// </summary>
        private static string RequireSingle(List<T> selection)
        {
            return selection.Count == 1 ? null : "select a single row";
        }

        private static string RequireAny(List<T> selection)
        {
            return selection.Count > 0 ? null : "select one or more rows";
        }

        /// <summary>
        /// The standard buttons' images come from the program's resources; a build without them
        /// gets text-only buttons.
        /// </summary>
        private static Image StandardImage(Func<Image> getImage)
        {
            // Only a missing resource is caught; any other exception from getImage propagates.
            try
            {
                return getImage();
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }

        #endregion

        #region Building the grid

        internal void Build()
        {
            // Build clears the view's existing columns and rows, dropping whatever a previous
            // configuration left. ReadOnly is reset because read-only is set per cell in FillRow.
            view = grid.DataGridView;
            view.Columns.Clear();
            view.Rows.Clear();
            view.MultiSelect = MultiSelect;
            view.SelectionMode = FullRowSelect ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect;
            view.EditMode = EditOnEnter ? DataGridViewEditMode.EditOnEnter : DataGridViewEditMode.EditOnKeystrokeOrF2;
            view.ReadOnly = false;

            foreach (var column in columns)
            {
                var dataGridViewColumn = column.CreateColumn();
                // Columns sort on a header click only when sorting is enabled and the column is
                // sortable; image columns never are.
                dataGridViewColumn.SortMode = EnableSort && column.Sortable
                    ? DataGridViewColumnSortMode.Automatic
                    : DataGridViewColumnSortMode.NotSortable;
                view.Columns.Add(dataGridViewColumn);
            }
            // When any column wraps, rows size to their contents so that the wrapped text shows;
            // otherwise rows keep a fixed height.
            view.AutoSizeRowsMode = columns.Any(c => c.Wraps) ? DataGridViewAutoSizeRowsMode.AllCells : DataGridViewAutoSizeRowsMode.None;

            var toolStrip = grid.ToolStrip;
            toolStrip.Items.Clear();
            // Null entries become separators. Every button is given Press, so each click goes
            // through its checks.
            foreach (var button in buttons)
            {
                if (button == null)
                    toolStrip.Items.Add(new ToolStripSeparator());
                else
                    toolStrip.Items.Add(button.CreateItem(Press));
            }
            // The tool strip is hidden when ShowToolbar is off or when only separators (or
            // nothing) were added.
            toolStrip.Visible = ShowToolbar && buttons.Any(b => b != null);

            // Detach removes exactly these handlers, and Grid.Init calls it on the old
            // configuration before building the next one, so two configurations never handle the
            // same view's events.
            view.SelectionChanged += View_SelectionChanged;
            view.CellValueChanged += View_CellValueChanged;
            view.CurrentCellDirtyStateChanged += View_CurrentCellDirtyStateChanged;
            view.CellContentClick += View_CellContentClick;
            view.CellDoubleClick += View_CellDoubleClick;
            view.CellMouseClick += View_CellMouseClick;
            view.KeyDown += View_KeyDown;
            view.DataError += View_DataError;
            attached = true;
        }

        void IGridConfig.Detach()
        {
            // Detaching before Build or twice does nothing; view may still be null here.
            if (!attached)
                return;
            view.SelectionChanged -= View_SelectionChanged;
            view.CellValueChanged -= View_CellValueChanged;
            view.CurrentCellDirtyStateChanged -= View_CurrentCellDirtyStateChanged;
            view.CellContentClick -= View_CellContentClick;
            view.CellDoubleClick -= View_CellDoubleClick;
            view.CellMouseClick -= View_CellMouseClick;
            view.KeyDown -= View_KeyDown;
            view.DataError -= View_DataError;
            attached = false;
        }

        /// <summary>
        /// Fills the rows from the list again. The selected objects stay selected, and the rows keep
        /// the order the user sorted them in (or the column's initial sort).
        /// </summary>
        void IGridConfig.Rebuild()
        {
            // A pending edit is cancelled, not committed, because its row is about to be replaced.
            // Callers that want the value kept commit it first, as Press does through
            // Grid.CommitEdit.
            if (view.IsCurrentCellInEditMode)
                view.CancelEdit();

            // The selection, sort and scroll position are read before Rows.Clear, which would lose
            // them.
            var selected = GetSelection();
            var sortedColumn = view.SortedColumn;
            var sortOrder = view.SortOrder;
            var firstDisplayed = view.FirstDisplayedScrollingRowIndex;

            // Clearing and adding rows fires selection and value events, which are ignored while
            // filling. OnSelectionChanged then runs once at the end.
            filling = true;
            // No cell may start editing while the rows are made: an edit started on a row before
            // its values are in would later write its empty value back.
            var editMode = view.EditMode;
            view.EditMode = DataGridViewEditMode.EditProgrammatically;
            try
            {
                view.Rows.Clear();
                // Each row's Tag holds its object; every later lookup casts Tag back to T.
                foreach (var item in getItems() ?? Enumerable.Empty<T>())
                {
                    var row = new DataGridViewRow();
                    row.CreateCells(view);
                    row.Tag = item;
                    FillRow(row, item);
                    view.Rows.Add(row);
                }
                // Sorting comes before selecting, because sorting reorders the rows.
                ApplySort(sortedColumn, sortOrder);

                view.ClearSelection();
                // Rows are matched with Equals, so objects equal to the old selection stay
                // selected. If none of them is left, the first row is selected, unless the grid is
                // empty.
                var rows = RowsOf(selected);
                if (rows.Count > 0)
                    SelectRowsCore(rows);
                else if (view.RowCount > 0)
                    SelectRowsCore(new List<DataGridViewRow> { view.Rows[0] });
                // The scroll position is restored only while it is still a valid row; 0 needs
                // nothing done.
                if (firstDisplayed > 0 && firstDisplayed < view.RowCount)
                    view.FirstDisplayedScrollingRowIndex = firstDisplayed;
            }
            finally
            {
                // Restored in finally, so an exception from getItems does not leave the grid
                // unable to edit or deaf to its events.
                view.EditMode = editMode;
                filling = false;
            }
            // Button states are updated even when the selection is unchanged, because row values
            // may have changed.
            OnSelectionChanged();
        }

        private void ApplySort(DataGridViewColumn sortedColumn, SortOrder sortOrder)
        {
            if (view.RowCount == 0)
                return;
            // A sort the user chose by clicking a header wins over the columns' initial sort, as
            // long as that column is still in the view.
            if (sortedColumn != null && sortOrder != SortOrder.None && view.Columns.Contains(sortedColumn))
            {
                view.Sort(sortedColumn, sortOrder == SortOrder.Descending
                    ? System.ComponentModel.ListSortDirection.Descending
                    : System.ComponentModel.ListSortDirection.Ascending);
                return;
            }
            // Only the first column with a Sort setting counts. Example: with columns Name and
            // Size.Sort(false), the rows sort descending on column 1.
            var index = columns.FindIndex(c => c.SortAscending.HasValue);
            if (index >= 0 && EnableSort)
            {
                view.Sort(view.Columns[index], columns[index].SortAscending.Value
                    ? System.ComponentModel.ListSortDirection.Ascending
                    : System.ComponentModel.ListSortDirection.Descending);
            }
        }

        private void FillRow(DataGridViewRow row, T item)
        {
            // Read-only cells are tinted only when the grid is editable and has at least one
            // column with a setter; a grid that cannot be edited at all keeps the normal colours.
            bool markReadOnly = !readOnly && ReadOnlyCellMarkMode != ReadOnlyCellMarkMode.None && columns.Any(c => c.HasSetter);
            for (int i = 0; i < columns.Count; i++)
            {
                var column = columns[i];
                var cell = row.Cells[i];
                cell.Value = column.GetCellValue(item);
                // Read-only mode overrides every setter and every editable condition.
                var editable = !readOnly && column.IsEditable(item);
                cell.ReadOnly = !editable;

                var backColor = column.BackColorGetter == null ? Color.Empty : column.BackColorGetter(item);
                // A colour from the column's getter wins over the read-only tint; Color.Empty
                // leaves the default style in place.
                if (backColor.IsEmpty && !editable && markReadOnly)
                    backColor = Grid.ReadOnlyBackColor;
                cell.Style.BackColor = backColor;
                cell.Style.ForeColor = column.ForeColorGetter == null ? Color.Empty : column.ForeColorGetter(item);
                // A tooltip is set only when the column has a getter for it; a null text becomes
                // empty.
                if (column.ToolTipGetter != null)
                    cell.ToolTipText = column.ToolTipGetter(item) ?? "";
            }
        }

        /// <summary>After an edit every row shows its values again: a setter may change more than its own cell.</summary>
        private void RefreshRows()
        {
            // Writing the cells in FillRow raises CellValueChanged; with filling set, those writes
            // are not taken as user edits.
            filling = true;
            try
            {
                foreach (DataGridViewRow row in view.Rows)
                    FillRow(row, (T)row.Tag);
                // A cell being edited shows the value its setter left.
                if (view.IsCurrentCellInEditMode)
                    view.RefreshEdit();
            }
            finally
            {
                filling = false;
            }
        }

        #endregion

        #region Selection

        private List<DataGridViewRow> SelectedRows()
        {
            IEnumerable<DataGridViewRow> rows;
            // In cell selection mode, the selected rows are the rows that own the selected cells.
            if (view.SelectionMode == DataGridViewSelectionMode.FullRowSelect)
                rows = view.SelectedRows.Cast<DataGridViewRow>();
            else
                rows = view.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningRow);
            // Distinct merges several cells of one row, and Index < 0 drops rows that are not in
            // the grid. Ordering by index makes every selection list run top to bottom, whatever
            // order the rows were clicked in.
            return rows.Where(r => r != null && r.Index >= 0).Distinct().OrderBy(r => r.Index).ToList();
        }

        private List<T> GetSelection()
        {
            return SelectedRows().Select(r => (T)r.Tag).ToList();
        }

        List<object> IGridConfig.GetSelectedObjects()
        {
            return GetSelection().Cast<object>().ToList();
        }

        private List<DataGridViewRow> RowsOf(IEnumerable<T> objects)
        {
            var wanted = objects.ToList();
            // The rows come back in display order, whatever order the objects were given in.
            return view.Rows.Cast<DataGridViewRow>().Where(r => wanted.Any(o => Equals(o, r.Tag))).ToList();
        }

        public void SelectObject(object obj)
        {
            // A value that is not a T, including null, is ignored.
            if (!(obj is T))
                return;
            SelectRows(new List<T> { (T)obj });
        }

        void IGridConfig.SelectObject(object obj)
        {
            SelectObject(obj);
        }

        private void SelectRows(List<T> objects)
        {
            var rows = RowsOf(objects);
            // If none of the objects is shown, neither the selection nor the listeners are
            // touched.
            if (rows.Count == 0)
                return;
            filling = true;
            try
            {
                SelectRowsCore(rows);
            }
            finally
            {
                filling = false;
            }
            OnSelectionChanged();
        }

        /// <summary>Shows the selection the grid had, without telling anyone.</summary>
        void IGridConfig.Reselect()
        {
            // Runs after Mono's rebinding has changed the selection. It does not call
            // OnSelectionChanged, so listeners are not told and lastSelection stays as it was.
            filling = true;
            try
            {
                var rows = RowsOf(lastSelection);
                if (rows.Count > 0)
                    SelectRowsCore(rows);
                else
                    view.ClearSelection();
            }
            finally
            {
                filling = false;
            }
        }

        private void SelectRowsCore(List<DataGridViewRow> rows)
        {
            view.ClearSelection();
            var first = rows[0];
            // The current column is kept when the selection moves to another row, so the cursor
            // stays in the same column; if that cell is hidden, the row's first visible cell is
            // used.
            var column = view.CurrentCell != null ? view.CurrentCell.ColumnIndex : -1;
            var cell = column >= 0 && first.Cells[column].Visible ? first.Cells[column] : first.Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
            if (cell != null)
                view.CurrentCell = cell;
            // Without MultiSelect, only the first matching row is selected.
            foreach (var row in view.MultiSelect ? rows : rows.Take(1))
                row.Selected = true;
        }

        private void View_SelectionChanged(object sender, EventArgs e)
        {
            // Mono's DataGridView clears its selection when it binds again and when it is disposed, and
            // a click selects and unselects row by row: the selection is taken once the click is done.
            if (filling || grid.Rebinding || grid.Disposing)
                return;
            // Control.BeginInvoke needs a window handle, so without one the change is handled at
            // once. One click can queue several calls, and the lastSelection comparison lets only
            // the first of them through. A queued call checks attached and IsDisposed because the
            // grid may have been re-initialised or closed in the meantime.
            if (grid.IsHandleCreated)
                grid.BeginInvoke((Action)(() =>
                {
                    if (attached && !grid.IsDisposed)
                        OnSelectionChanged();
                }));
            else
                OnSelectionChanged();
        }

        private void OnSelectionChanged()
        {
            var selection = GetSelection();
            // The buttons are updated before the comparison, because their enabled state also
            // depends on readOnly.
            foreach (var button in buttons.Where(b => b != null))
                button.UpdateEnabled(selection, readOnly);
            // SequenceEqual compares the objects in order with their default equality, so a
            // reordered selection counts as a change.
            if (selection.SequenceEqual(lastSelection))
                return;
            lastSelection = selection;
            SelectionChanged?.Invoke(selection);
            grid.RaiseSelectionChanged();
        }

        #endregion

        #region Editing, buttons and mouse

        private void View_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Check boxes and drop-downs pass their value on at once, not when the cell is left.
            var cell = view.CurrentCell;
            // Committing here raises CellValueChanged at once, so the setter runs on the click or
            // choice itself.
            if (view.IsCurrentCellDirty && (cell is DataGridViewCheckBoxCell || cell is DataGridViewComboBoxCell))
                view.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void View_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Mono does not always report a clicked check box as dirty; the click commits it.
            if (view.CurrentCell is DataGridViewCheckBoxCell && view.IsCurrentCellInEditMode)
                view.EndEdit();
        }

        private void View_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (filling || e.RowIndex < 0 || e.ColumnIndex < 0 || e.ColumnIndex >= columns.Count)
                return;
            var row = view.Rows[e.RowIndex];
            var item = (T)row.Tag;
            var column = columns[e.ColumnIndex];
            // The editable condition is checked again against the object as it is now, since the
            // cell's ReadOnly flag was set when the rows were last filled.
            if (readOnly || !column.IsEditable(item))
                return;
            // Only a changed value goes to the setter (Mono also reports a commit of an unchanged
            // cell when it is left).
            var cellValue = row.Cells[e.ColumnIndex].Value;
            // The model's current value is compared in cell form. Example: a text getter returning
            // 5 gives "5", so a cell left at "5" does not call the setter.
            if (Equals(column.GetCellValue(item), cellValue))
                return;
            column.SetFromCell(item, cellValue);

            // The rows are shown again once the DataGridView has finished with the edit: changing
            // cells while it moves the current cell would stop the move.
            if (grid.IsHandleCreated)
                grid.BeginInvoke((Action)AfterEdit);
            else
                AfterEdit();
        }

        private void AfterEdit()
        {
            // Queued work is dropped if the configuration was detached or the grid disposed before
            // it ran.
            if (!attached || grid.IsDisposed)
                return;
            // All rows are refilled because a setter may change other cells or rows. The button
            // states are then updated and the owner is told of the change.
            RefreshRows();
            OnSelectionChanged();
            grid.RaiseChanged();
        }

        private void View_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // A value the cell cannot show or parse is refused; the model keeps its value.
            e.ThrowException = false;
            // Cancelling keeps the value the cell cannot take from reaching the setter.
            e.Cancel = true;
        }

        private void Press(GridToolButton<T> button)
        {
            // A value still being typed reaches its setter before the button acts, and the
            // selection is read after that.
            grid.CommitEdit();
            var selection = GetSelection();
            // The check is made again at press time, since the default button can be pressed from
            // the keyboard or by a double click whatever its shown state.
            if (button.GetDisabledReason(selection, readOnly) != null)
                return;
            button.Execute(selection);
            grid.RaiseChanged();
        }

        void IGridConfig.PressDefaultButton()
        {
            // Only the first button marked as default is pressed.
            var button = buttons.FirstOrDefault(b => b != null && b.IsDefault);
            if (button != null)
                Press(button);
        }

        private void ActivateRows()
        {
            var selection = GetSelection();
            if (selection.Count == 0)
                return;
            // Both happen: listeners get the activated rows, and then the default button is
            // pressed.
            RowsActivated?.Invoke(selection);
            ((IGridConfig)this).PressDefaultButton();
        }

        private void View_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            // A double click on a cell the user can edit is left to that cell for editing; a
            // double click elsewhere on a row activates it. Header clicks (RowIndex < 0) are
            // ignored.
            if (!readOnly && e.ColumnIndex >= 0 && e.ColumnIndex < columns.Count && columns[e.ColumnIndex].IsEditable((T)view.Rows[e.RowIndex].Tag))
                return;
            ActivateRows();
        }

        private void View_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter activates the rows only when no cell is being edited, so Enter inside an edit
            // keeps its normal behaviour.
            if (e.KeyCode == Keys.Enter && !view.IsCurrentCellInEditMode)
            {
                e.Handled = true;
                ActivateRows();
            }
        }

        private void View_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right || e.RowIndex < 0 || ContextMenuShowing == null)
                return;
            var row = view.Rows[e.RowIndex];
            // A right click on an unselected row selects just that row first, so the menu matches
            // the selection; a right click on a row that is already selected keeps a multi-row
            // selection.
            if (!row.Selected)
                SelectRows(new List<T> { (T)row.Tag });

            var items = new List<ToolStripItem>();
            ContextMenuShowing((T)row.Tag, items);
            // When the handlers add no items, no menu is shown.
            if (items.Count == 0)
                return;
            var menu = new SingleUseContextMenuStrip();
            menu.Items.AddRange(items.ToArray());
            menu.Show(view, view.PointToClient(Control.MousePosition));
        }

        #endregion
    }
}
