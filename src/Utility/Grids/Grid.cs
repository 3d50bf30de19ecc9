using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility.Grids
{
    /// <summary>
    /// A list editor: a tool strip of buttons above a DataGridView whose rows are the objects of a
    /// list. Init gives the function that reads the list and the callback that configures columns
    /// and buttons through a GridConfig; Rebuild reads the list again. Cells are edited through the
    /// setters of the columns.
    /// </summary>
    public class Grid : UserControl
    {
        internal static Color SelectionBackColor = SystemColors.Highlight;
        internal static Color SelectionForeColor = SystemColors.HighlightText;
        internal static Color HeaderBackColor = SystemColors.Control;
        internal static Color ReadOnlyBackColor = SystemColors.Control;
        internal static ProfessionalColorTable ToolStripColors;

        private readonly ToolStripEx toolStrip;
        private readonly DataGridView dataGridView;
        private IGridConfig config;

        public event Action SelectionChanged;

        /// <summary>Raised after a button or a cell edit has changed the rows' objects.</summary>
        internal event Action Changed;

        public Grid()
        {
            toolStrip = new ToolStripEx
            {
                Dock = DockStyle.Top,
                GripStyle = ToolStripGripStyle.Hidden,
                ClickThrough = true,
                SuppressHighlighting = false
            };
            if (ToolStripColors != null)
                toolStrip.Renderer = new ToolStripProfessionalRenderer(ToolStripColors);

            dataGridView = new View(this)
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                BackgroundColor = SystemColors.Window,
                BorderStyle = BorderStyle.FixedSingle,
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize,
                EnableHeadersVisualStyles = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                StandardTab = true
            };
            dataGridView.DefaultCellStyle.SelectionBackColor = SelectionBackColor;
            dataGridView.DefaultCellStyle.SelectionForeColor = SelectionForeColor;
            dataGridView.ColumnHeadersDefaultCellStyle.BackColor = HeaderBackColor;

            Controls.Add(dataGridView);
            Controls.Add(toolStrip);
        }

        /// <summary>
        /// Sets the colours of every grid made afterwards from the application's colour table.
        /// </summary>
        public static void InitColors(ProfessionalColorTable colors)
        {
            ToolStripColors = colors;
            SelectionBackColor = colors.ButtonSelectedBorder;
            SelectionForeColor = Color.White;
            HeaderBackColor = colors.ToolStripGradientBegin;
            ReadOnlyBackColor = colors.ToolStripGradientMiddle;
        }

        internal DataGridView DataGridView
        {
            get { return dataGridView; }
        }

        internal ToolStrip ToolStrip
        {
            get { return toolStrip; }
        }

        /// <summary>
        /// Configures the grid for rows of type T: getItems is read on every Rebuild, initConfig
        /// adds the columns and buttons. A grid can be initialised again; the old configuration is
        /// dropped.
        /// </summary>
        public void Init<T>(Func<IEnumerable<T>> getItems, Action<GridConfig<T>> initConfig)
        {
            if (config != null)
                config.Detach();
            var newConfig = new GridConfig<T>(this, getItems);
            initConfig(newConfig);
            config = newConfig;
            newConfig.Build();
            Rebuild();
        }

        /// <summary>
        /// Reads the list again and shows it, keeping the selection and the sort order.
        /// </summary>
        public void Rebuild()
        {
            if (config != null)
                config.Rebuild();
        }

        public List<object> GetSelectedObjects()
        {
            return config == null ? new List<object>() : config.GetSelectedObjects();
        }

        public void SelectObject(object obj)
        {
            if (config != null)
                config.SelectObject(obj);
        }

        /// <summary>Presses the default button (normally Edit) if it is enabled.</summary>
        public void PressDefaultButton()
        {
            if (config != null)
                config.PressDefaultButton();
        }

        public void SelectNextRow()
        {
            SelectRowAt(CurrentRowIndex() + 1);
        }

        public void SelectPreviousRow()
        {
            SelectRowAt(CurrentRowIndex() - 1);
        }

        /// <summary>Ends a pending cell edit, so its value goes through the column's setter.</summary>
        public void CommitEdit()
        {
            if (dataGridView.IsCurrentCellInEditMode)
                dataGridView.EndEdit();
        }

        public int RowCount
        {
            get { return dataGridView.RowCount; }
        }

        internal void RaiseSelectionChanged()
        {
            SelectionChanged?.Invoke();
        }

        /// <summary>Tells the owner that the objects changed.</summary>
        internal void RaiseChanged()
        {
            Changed?.Invoke();
        }

        private int CurrentRowIndex()
        {
            return dataGridView.CurrentCell == null ? -1 : dataGridView.CurrentCell.RowIndex;
        }

        internal void SelectRowAt(int index)
        {
            if (index < 0 || index >= dataGridView.RowCount)
                return;
            var row = dataGridView.Rows[index];
            var cell = FirstVisibleCell(row);
            if (cell == null)
                return;
            dataGridView.ClearSelection();
            dataGridView.CurrentCell = cell;
            row.Selected = true;
        }

        /// <summary>True while Mono's DataGridView binds again (see View).</summary>
        internal bool Rebinding { get; private set; }

        private void Rebind(Action bind)
        {
            if (Rebinding)
            {
                bind();
                return;
            }
            Rebinding = true;
            try
            {
                bind();
            }
            finally
            {
                Rebinding = false;
            }
            if (config != null)
                config.Reselect();
        }

        /// <summary>
        /// Mono's DataGridView binds again when its handle or binding context is made: it clears its
        /// selection and selects its first row. The grid's rows are selected again afterwards.
        /// </summary>
        private class View : DataGridView
        {
            private readonly Grid owner;

            public View(Grid owner)
            {
                this.owner = owner;
            }

            protected override void OnHandleCreated(EventArgs e)
            {
                owner.Rebind(() => base.OnHandleCreated(e));
            }

            protected override void OnBindingContextChanged(EventArgs e)
            {
                owner.Rebind(() => base.OnBindingContextChanged(e));
            }

            /// <summary>
            /// Mono takes the cell to move to before it ends the edit of the current cell, and the
            /// edit's setter may make the rows again (Return would enter a cell of a row that is
            /// gone): the edit ends first.
            /// </summary>
            protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick)
            {
                if (IsCurrentCellInEditMode && !EndEdit())
                    return false;
                return base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
            }
        }

        private static DataGridViewCell FirstVisibleCell(DataGridViewRow row)
        {
            foreach (DataGridViewCell cell in row.Cells)
            {
                if (cell.Visible)
                    return cell;
            }
            return null;
        }
    }

    /// <summary>What Grid needs from its GridConfig without knowing the row type.</summary>
    internal interface IGridConfig
    {
        void Rebuild();
        List<object> GetSelectedObjects();
        void SelectObject(object obj);
        void PressDefaultButton();
        void Detach();
        void Reselect();
    }
}
