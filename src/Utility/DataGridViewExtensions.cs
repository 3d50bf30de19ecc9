using System.Linq;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// Row moves for a plain DataGridView, as the Grid control has them: nothing happens past the
    /// first or last row.
    /// </summary>
    public static class DataGridViewExtensions
    {
        public static void SelectNextRow(this DataGridView grid)
        {
            grid.SelectRowAt(CurrentRowIndex(grid) + 1);
        }

        public static void SelectPreviousRow(this DataGridView grid)
        {
            grid.SelectRowAt(CurrentRowIndex(grid) - 1);
        }

        private static int CurrentRowIndex(DataGridView grid)
        {
            return grid.CurrentCell == null ? -1 : grid.CurrentCell.RowIndex;
        }

        private static void SelectRowAt(this DataGridView grid, int index)
        {
            if (index < 0 || index >= grid.RowCount)
                return;
            var row = grid.Rows[index];
            var cell = row.Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
            if (cell == null)
                return;
            grid.ClearSelection();
            grid.CurrentCell = cell;
            row.Selected = true;
        }
    }
}
