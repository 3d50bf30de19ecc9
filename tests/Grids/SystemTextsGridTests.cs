using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Tests.Main;
using Zenranix.Modeler.Texts;

namespace Zenranix.Modeler.Tests.Grids
{
    /// <summary>
    /// The project's system texts in their editor (SystemTextsForm) in a tab of the program's main
    /// window: a grid whose editor makes its rows again after every change.
    /// </summary>
    [Collection("Main window")]
    public class SystemTextsGridTests : OpenProjectTests
    {
        public SystemTextsGridTests(MainWindow window) : base(window)
        {
        }

        /// <summary>
        /// Return commits the typed text as one undo step (which makes the rows again) and goes on
        /// to the text of the next row.
        /// </summary>
        [Fact]
        public void ReturnKeepsTheTypedTextAndEditsTheNextRow()
        {
            var texts = MainWindow.Project.SystemTextCollection;
            texts.Edit();
            Application.DoEvents();
            var view = User.All(window.Form.GetActiveTabbedEditorControl()).OfType<DataGridView>().Single();
            view.CurrentCell = view.Rows[2].Cells[2];
            var text = (SystemText)view.Rows[2].Tag;
            var old = text.CurrentText;
            view.BeginEdit(true);
            view.EditingControl.Text = "Typed";
            // As the cell's text box passes the key on.
            typeof(Control).GetMethod("ProcessDialogKey", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(view.EditingControl, new object[] { Keys.Enter });

            Assert.Equal("Typed", text.CurrentText);
            Assert.Equal(new[] { 2, 3 }, new[] { view.CurrentCell.ColumnIndex, view.CurrentCell.RowIndex });
            Assert.True(view.IsCurrentCellInEditMode);
            texts.UndoManager.Undo();
            Assert.Equal(old, text.CurrentText);
        }
    }
}
