using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Tests.Main;

namespace Zenranix.Modeler.Tests.Common
{
    /// <summary>
    /// The Error List of the program's main window (a new project opened by ProjectOpener, two
    /// microflows added and opened as the Project Explorer adds them): with "Limit to current tab"
    /// on, it shows the errors of the editor tab activated last.
    /// </summary>
    [Collection("Main window")]
    public class ErrorListTests : OpenProjectTests
    {
        public ErrorListTests(MainWindow window) : base(window)
        {
        }

        private static Microflow AddMicroflow(string name, string tool)
        {
            var module = MainWindow.Project.UserModules.Single();
            var microflow = new Microflow(module, name);
            microflow.Init();
            ProjectCheckTests.Drop(microflow, tool, new Point(300, 200));
            // As the Project Explorer's Add adds a document: saved, then opened in a tab.
            module.AddDocument(microflow, true, true);
            microflow.Edit(null, true);
            return microflow;
        }

        private static string[] Rows(ErrorListControl errorList)
        {
            var grid = (DataGridView)User.All(errorList).Single(c => c is DataGridView);
            var message = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == "Message").Index;
            var document = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == "Document").Index;
            return grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[message].Value + " @ " + r.Cells[document].Value).ToArray();
        }

        private void Activate(Microflow microflow)
        {
            window.Form.ActivateTab(window.Form.GetTabbedControls().Single(t => ((TabbedEditorControl)t).Document == microflow));
        }

        [Fact]
        public void LimitToCurrentTabShowsTheErrorsOfTheActivatedTab()
        {
            var log = AddMicroflow("ACT_Log", "Log message");
            var call = AddMicroflow("ACT_Call", "Microflow call");
            var errorList = (ErrorListControl)window.Form.ErrorListControl;
            var waited = Stopwatch.StartNew();
            while ((errorList.GetLatestProblems() == null || errorList.GetLatestProblems().ErrorCount < 2) && waited.ElapsedMilliseconds < 30000)
                Application.DoEvents();

            ((ToolStripButton)typeof(ErrorListControl).GetField("btnLimitToCurrentTab", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(errorList)).PerformClick();
            Assert.Equal(new[] { "No microflow selected. @ Microflow 'ACT_Call'" }, Rows(errorList));

            Activate(log);
            Assert.Equal(new[] { "Log node not specified. @ Microflow 'ACT_Log'" }, Rows(errorList));

            Activate(call);
            Assert.Equal(new[] { "No microflow selected. @ Microflow 'ACT_Call'" }, Rows(errorList));
        }
    }
}
