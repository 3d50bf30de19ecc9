using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Dependencies;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Grids;

namespace Zenranix.Modeler.Tests.Grids
{
    public class SelectDependenciesGridTests
    {
        /// <summary>
        /// The program's dependency selection form fills its grid through its GridConfig (a check box
        /// column with a setter, a sorted text column); unticking a row's check box goes through the
        /// setter, so the file drops out of the selected files.
        /// </summary>
        [Fact]
        public void UntickingARowLeavesItsFileOut()
        {
            var spec = new SelectDependenciesProperties(new[] { "userlib/b.jar", "userlib/a.jar" });
            using (var form = new FormsForm(spec))
            {
                form.Show();
                Application.DoEvents();
                var grid = All(form).OfType<Grid>().Single();
                var view = All(grid).OfType<DataGridView>().Single();
                Assert.Equal(2, grid.RowCount);
                Assert.Equal(new object[] { "userlib/a.jar", "userlib/b.jar" }, view.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value).ToArray());

                view.CurrentCell = view.Rows[1].Cells[0];
                view.BeginEdit(true);
                ((DataGridViewCheckBoxCell)view.CurrentCell).EditingCellFormattedValue = false;
                grid.CommitEdit();
                Application.DoEvents();

                Assert.Equal(new List<string> { "userlib/a.jar" }, spec.SelectedFiles);
                Assert.Equal(false, view.Rows[1].Cells[0].Value);
            }
        }

        private static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                    yield return grandChild;
            }
        }
    }
}
