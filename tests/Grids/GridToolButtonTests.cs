/*
 * Builds a grid over a list of three rows, with a name column, a move-up tool and a delete tool.
 * It then checks when move up is enabled and which row is selected after a delete.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Utility.Grids;

namespace Zenranix.Modeler.Tests.Grids
{
    public class GridToolButtonTests
    {
        private class Row
        {
            public string Name;
        }

        /// <summary>
        /// Move up is disabled on the first row; after a delete the row that took the deleted
        /// row's place is selected.
        /// </summary>
        [Fact]
        public void MoveUpStopsAtTheTopAndDeleteSelectsTheNextRow()
        {
            var rows = new List<Row> { new Row { Name = "a" }, new Row { Name = "b" }, new Row { Name = "c" } };
            using (var form = new Form())
            {
                var grid = new Grid { Dock = DockStyle.Fill };
                form.Controls.Add(grid);
                form.Show();
                grid.Init(() => rows, (GridConfig<Row> config) =>
                {
                    config.AddTextColumn("Name", 10, r => r.Name);
                    // The handler swaps the row with the one above it. It is only reached with i
                    // of at least 1, because the button is disabled on the first row.
                    config.AddToolMoveUpButton(r => { int i = rows.IndexOf(r); rows.RemoveAt(i); rows.Insert(i - 1, r); });
                    config.AddToolDeleteButton(r => rows.Remove(r));
                });
                Application.DoEvents();
                // The tool buttons are in the order they were added: move up first, then delete.
                var buttons = grid.Controls.OfType<ToolStrip>().Single().Items;

                grid.SelectObject(rows[0]);
                Assert.False(buttons[0].Enabled);

                grid.SelectObject(rows[1]);
                Assert.True(buttons[0].Enabled);
                buttons[1].PerformClick();
                Assert.Equal(new[] { "a", "c" }, rows.Select(r => r.Name).ToArray());
                // Deleting b leaves a and c, and c now holds index 1, where b was, as the selected
                // row.
                Assert.Same(rows[1], grid.GetSelectedObjects().Single());
            }
        }
    }
}
