/*
 * Shows a list of objects in a DataGridView, one column per property that carries
 * GridEditorColumnAttribute, with a tool strip of GridButtons above it. Init builds the columns
 * and buttons, then Fill rebuilds every row from the list, keeps each object in its row's Tag and
 * restores the selection. A button press runs the button on the current row's object and refills
 * the grid, selecting the object the button returns. A cell edit is converted back to the
 * property's type and written by reflection, after which every row is read again. The filling flag
 * is up while the grid is rewritten, so the events the grid raises for its own changes are
 * ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility.OldGrid
{
    /// <summary>
    /// The older list editor: the columns are the row type's properties marked with
    /// GridEditorColumnAttribute, the buttons are GridButtons. Editable cells write straight to the
    /// properties. The list given to Init is read again after every button and edit.
    /// </summary>
    public class OldGrid : UserControl
    {
        private const string Yes = "Yes";
        private const string No = "No";

        /// <summary>
        /// These colors are shared by every grid and read in the constructor, so InitColors only
        /// affects grids created after it runs.
        /// </summary>
        private static Color selectionBackColor = SystemColors.Highlight;
        private static Color headerBackColor = SystemColors.Control;
        private static ProfessionalColorTable toolStripColors;

        private readonly ToolStripEx toolStrip;
        private readonly DataGridView view;
        /// <summary>
        /// Kept parallel to view.Columns: FillRow and View_CellValueChanged take column i of the
        /// grid to be columns[i], which holds because Init adds to both together.
        /// </summary>
        private readonly List<Tuple<PropertyInfo, GridEditorColumnAttribute>> columns = new List<Tuple<PropertyInfo, GridEditorColumnAttribute>>();
        private readonly List<Tuple<GridButton, ToolStripButton>> buttons = new List<Tuple<GridButton, ToolStripButton>>();
        private IEnumerable items;
        /// <summary>
        /// True while the rows are cleared, added or refilled in code, so SelectionChanged and
        /// CellValueChanged do nothing then.
        /// </summary>
        private bool filling;

        public OldGrid()
        {
            toolStrip = new ToolStripEx { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, ClickThrough = true };
            // Without InitColors the tool strip keeps its default renderer.
            if (toolStripColors != null)
                toolStrip.Renderer = new ToolStripProfessionalRenderer(toolStripColors);
            view = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                BackgroundColor = SystemColors.Window,
                EnableHeadersVisualStyles = false,
                MultiSelect = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2
            };
            view.DefaultCellStyle.SelectionBackColor = selectionBackColor;
            view.ColumnHeadersDefaultCellStyle.BackColor = headerBackColor;
            view.SelectionChanged += (s, e) => { if (!filling) UpdateButtons(); };
            view.CellValueChanged += View_CellValueChanged;
            view.CurrentCellDirtyStateChanged += View_CurrentCellDirtyStateChanged;
            view.CellDoubleClick += View_CellDoubleClick;
            view.KeyDown += View_KeyDown;
            // An error while showing or committing a cell value raises no exception; the commit is
            // cancelled instead.
            view.DataError += (s, e) => { e.ThrowException = false; e.Cancel = true; };
            // Docking is laid out from the last added control to the first, so the tool strip
            // takes the top before the grid fills the rest.
            Controls.Add(view);
            Controls.Add(toolStrip);
        }

        public static void InitColors(ProfessionalColorTable colors)
        {
            toolStripColors = colors;
            selectionBackColor = colors.ButtonSelectedBorder;
            headerBackColor = colors.ToolStripGradientBegin;
        }

        /// <summary>Shows the objects of list, which are of rowType, with the given buttons.</summary>
        public void Init(Type rowType, IEnumerable list, List<GridButton> gridButtons)
        {
            items = list;
            columns.Clear();
            view.Columns.Clear();
            // Non-public properties are included too; sorting by metadata token keeps the columns
            // in the order the properties appear in the type's metadata.
            var properties = rowType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .OrderBy(p => p.MetadataToken);
            foreach (var property in properties)
            {
                // The attribute is looked up on base declarations as well, and only the first one
                // found is used.
                var attribute = property.GetCustomAttributes(typeof(GridEditorColumnAttribute), true)
                    .Cast<GridEditorColumnAttribute>().FirstOrDefault();
                if (attribute == null)
                    continue;
                columns.Add(Tuple.Create(property, attribute));
                view.Columns.Add(CreateColumn(property, attribute));
            }

            buttons.Clear();
            toolStrip.Items.Clear();
            foreach (var button in gridButtons)
            {
                var item = new ToolStripButton(button.Caption, button.Image)
                {
                    DisplayStyle = button.Image == null ? ToolStripItemDisplayStyle.Text : button.DisplayStyle,
                    ToolTipText = button.Caption,
                    ImageTransparentColor = Color.Magenta
                };
                var gridButton = button;
                // Each click handler captures its own button.
                item.Click += (s, e) => Press(gridButton);
                buttons.Add(Tuple.Create(button, item));
                toolStrip.Items.Add(item);
            }
            // The tool strip is hidden when no buttons were given.
            toolStrip.Visible = buttons.Count > 0;
            // With null, Fill keeps the previously selected object selected if the new list still
            // holds it.
            Fill(null);
        }

        /// <summary>Removes the rows (and leaves the columns), for when there is no list to show.</summary>
        public void ClearRows()
        {
            // With no list, a later Fill leaves the grid empty, and buttons that need a selection
            // are disabled.
            items = null;
            view.Rows.Clear();
            UpdateButtons();
        }

        private static DataGridViewColumn CreateColumn(PropertyInfo property, GridEditorColumnAttribute attribute)
        {
            DataGridViewColumn column;
            // The bool drop-down test must come before the plain bool test; any type other than
            // bool or an enum is shown as text and parsed back with Convert.ChangeType.
            if (property.PropertyType == typeof(bool) && attribute.RenderAsDropDown)
                column = NewComboBoxColumn(new[] { Yes, No });
            else if (property.PropertyType == typeof(bool))
                column = new DataGridViewCheckBoxColumn();
            else if (property.PropertyType.IsEnum)
                column = NewComboBoxColumn(EnumCaptions(property.PropertyType).Keys.ToArray());
            else
                column = new DataGridViewTextBoxColumn();
            column.HeaderText = attribute.Caption;
            // Fill weights are relative, so widths 10 and 30 give a quarter and three quarters of
            // the grid; a width of zero or below becomes 1.
            column.FillWeight = Math.Max(1, attribute.Width);
            column.SortMode = DataGridViewColumnSortMode.NotSortable;
            column.ReadOnly = !IsEditable(property, attribute);
            return column;
        }

        private static DataGridViewComboBoxColumn NewComboBoxColumn(string[] values)
        {
            // The drop-down arrow shows only in the cell being edited.
            var column = new DataGridViewComboBoxColumn { DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton, FlatStyle = FlatStyle.Flat };
            column.Items.AddRange(values);
            return column;
        }

        /// <summary>The enumeration's values by caption, in declaration order.</summary>
        private static Dictionary<string, Enum> EnumCaptions(Type enumType)
        {
            var captions = new Dictionary<string, Enum>();
            foreach (Enum value in Enum.GetValues(enumType))
                captions[value.GetCaption()] = value;
            return captions;
        }

        private static bool IsEditable(PropertyInfo property, GridEditorColumnAttribute attribute)
        {
            // GetSetMethod without arguments finds only a public setter, so a property with a
            // private or internal setter gets a read-only column.
            return attribute.Editable && property.GetSetMethod() != null;
        }

        private void Fill(object select)
        {
            // The selection and row index are read before the rows are cleared, since clearing
            // loses both.
            var selected = select ?? SelectedObject;
            var index = view.CurrentRow == null ? 0 : view.CurrentRow.Index;
            filling = true;
            try
            {
                view.Rows.Clear();
                if (items != null)
                {
                    foreach (var item in items)
                    {
                        var row = new DataGridViewRow();
                        row.CreateCells(view);
                        row.Tag = item;
                        view.Rows.Add(row);
                        FillRow(row);
                    }
                }
                // Rows are matched with Equals, so an object that overrides it may select a
                // different but equal object.
                var selectedRow = view.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => Equals(r.Tag, selected));
                if (selectedRow == null && view.RowCount > 0)
                    selectedRow = view.Rows[Math.Min(index, view.RowCount - 1)];
                // Setting CurrentCell needs at least one column.
                if (selectedRow != null && view.ColumnCount > 0)
                {
                    view.CurrentCell = selectedRow.Cells[0];
                    selectedRow.Selected = true;
                }
            }
            finally
            {
                filling = false;
            }
            // Run after the flag is cleared, since the selection changes during filling were
            // ignored.
            UpdateButtons();
        }

        private void FillRow(DataGridViewRow row)
        {
            for (int i = 0; i < columns.Count; i++)
            {
                var property = columns[i].Item1;
                var value = property.GetValue(row.Tag, null);
                // Each cell gets the form its column type expects: Yes or No for a bool drop-down,
                // the caption for an enum (matching the combo items), the bool itself for a check
                // box, otherwise the text with null as empty.
                if (property.PropertyType == typeof(bool) && columns[i].Item2.RenderAsDropDown)
                    row.Cells[i].Value = (bool)value ? Yes : No;
                else if (property.PropertyType.IsEnum)
                    row.Cells[i].Value = ((Enum)value).GetCaption();
                else if (property.PropertyType == typeof(bool))
                    row.Cells[i].Value = value;
                else
                    row.Cells[i].Value = value == null ? "" : value.ToString();
            }
        }

        private object SelectedObject
        {
            // The current row, not the set of selected rows, decides the selected object.
            get { return view.CurrentRow == null ? null : view.CurrentRow.Tag; }
        }

        private void UpdateButtons()
        {
            foreach (var button in buttons)
                button.Item2.Enabled = !button.Item1.NeedsSelection || SelectedObject != null;
        }

        private void Press(GridButton button)
        {
            // A cell still being edited is committed first, so the button sees the value just
            // typed.
            if (view.IsCurrentCellInEditMode)
                view.EndEdit();
            var selected = SelectedObject;
            // Enter and double click reach this as well as the enabled tool strip button, so the
            // selection is checked again.
            if (button.NeedsSelection && selected == null)
                return;
            // The returned object becomes the selection: an add returns the new object, an edit
            // the same one, a delete null, which falls back to the old row index.
            var select = button.Execute(selected);
            Fill(select);
        }

        private void View_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Check box and drop-down cells would otherwise commit only when the cell is left;
            // committing at once raises CellValueChanged on each click or pick.
            if (view.IsCurrentCellDirty && (view.CurrentCell is DataGridViewCheckBoxCell || view.CurrentCell is DataGridViewComboBoxCell))
                view.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void View_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Changes made while filling, and header cells (index -1), are ignored.
            if (filling || e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            var row = view.Rows[e.RowIndex];
            var property = columns[e.ColumnIndex].Item1;
            var cellValue = row.Cells[e.ColumnIndex].Value;
            object value;
            // The conversion mirrors FillRow: Yes gives true, an enum caption is looked up in
            // EnumCaptions, a check box gives its bool (false when empty), and text goes through
            // Convert.ChangeType, so "12" becomes 12 for an int property.
            if (property.PropertyType == typeof(bool) && columns[e.ColumnIndex].Item2.RenderAsDropDown)
                value = Equals(cellValue, Yes);
            else if (property.PropertyType.IsEnum)
                value = EnumCaptions(property.PropertyType)[(string)cellValue];
            else if (property.PropertyType == typeof(bool))
                value = cellValue is bool && (bool)cellValue;
            else
                value = Convert.ChangeType(cellValue ?? "", property.PropertyType);
            // Only a changed value goes to the property (Mono also reports a commit of an
            // unchanged cell when it is left).
            if (Equals(property.GetValue(row.Tag, null), value))
                return;
            property.SetValue(row.Tag, value, null);

            // The setter may refuse or adjust the value, so every row shows the properties again,
            // once the DataGridView has finished with the edit.
            if (IsHandleCreated)
                BeginInvoke((Action)RefreshRows);
            else
                RefreshRows();
        }

        private void RefreshRows()
        {
            // The deferred call can arrive after the control has been disposed.
            if (IsDisposed)
                return;
            // Filling is raised so the values FillRow writes are not sent back to the properties.
            filling = true;
            try
            {
                foreach (DataGridViewRow r in view.Rows)
                    FillRow(r);
            }
            finally
            {
                filling = false;
            }
        }

        private void PressEditButton()
        {
            // The first EditButton in button order is used; without one, nothing happens.
            var edit = buttons.Select(b => b.Item1).OfType<EditButton>().FirstOrDefault();
            if (edit != null)
                Press(edit);
        }

        private void View_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double click on an editable cell is left to cell editing; only read-only cells and
            // the row header run the edit button.
            if (e.RowIndex >= 0 && (e.ColumnIndex < 0 || view.Columns[e.ColumnIndex].ReadOnly))
                PressEditButton();
        }

        private void View_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && !view.IsCurrentCellInEditMode)
            {
                // Marked handled so the grid does not also move to the next row.
                e.Handled = true;
                PressEditButton();
            }
        }
    }
}
