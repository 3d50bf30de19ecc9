using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.MicroFlows;

namespace Zenranix.Modeler.Tests.Common
{
    /// <summary>
    /// The Error List of the program's main window (ModelerGui and WindowsGUI made as the program's
    /// start makes them, a new project opened by ProjectOpener, two microflows added and opened as
    /// the Project Explorer adds them): with "Limit to current tab" on, it shows the errors of the
    /// editor tab activated last.
    /// </summary>
    public class ErrorListTests
    {
        private static Microflow AddMicroflow(string name, string tool)
        {
            var module = ModelerGui.Instance.Project.UserModules.Single();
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
            var grid = (DataGridView)errorList.Controls.Cast<Control>().SelectMany(AllControls).Single(c => c is DataGridView);
            var message = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == "Message").Index;
            var document = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == "Document").Index;
            return grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[message].Value + " @ " + r.Cells[document].Value).ToArray();
        }

        private static Control[] AllControls(Control control)
        {
            return new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(AllControls)).ToArray();
        }

        /// <summary>
        /// In a domain of its own, as a start of its own: the start's singletons (the core, ModelerGui,
        /// the shell) stay apart from the other tests' core.
        /// </summary>
        [Fact]
        public void LimitToCurrentTabShowsTheErrorsOfTheActivatedTab()
        {
            var domain = AppDomain.CreateDomain("ErrorListTests", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(ShowErrorsOfTheActivatedTab);
                Assert.True((bool)domain.GetData("opened"));
                Assert.Equal(new[] { "No microflow selected. @ Microflow 'ACT_Call'" }, (string[])domain.GetData("limited"));
                Assert.Equal(new[] { "Log node not specified. @ Microflow 'ACT_Log'" }, (string[])domain.GetData("log activated"));
                Assert.Equal(new[] { "No microflow selected. @ Microflow 'ACT_Call'" }, (string[])domain.GetData("call activated"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Runs in the test's domain; what the Error List shows is handed back through the domain's data.
        /// </summary>
        private static void ShowErrorsOfTheActivatedTab()
        {
            var domain = AppDomain.CurrentDomain;
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                // The settings folder, which the program's log has made by the time the settings are read.
                Directory.CreateDirectory(ModelerSettingsManager.SettingsDir);
                // The start's InitModeler: images, theme, painter, ModelerGui and the shell around it.
                typeof(ModelerApplicationContext).GetMethod("InitModeler", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new Control() });
                var gui = ModelerGui.Instance;
                using (var main = new WindowsGUI())
                {
                    Zenranix.Modeler.Utility.Dialogs.Init(main);
                    // Not shown, only given its handle: shown, the window would sign in and read the command line
                    // (the test runner's).
                    main.Handle.ToString();
                    var path = Path.Combine(dir, "Shop.mpr");
                    File.WriteAllBytes(path, MainResources.NewProject);
                    domain.SetData("opened", new ProjectOpener().OpenProject(path));
                    try
                    {
                        var log = AddMicroflow("ACT_Log", "Log message");
                        var call = AddMicroflow("ACT_Call", "Microflow call");
                        var errorList = (ErrorListControl)main.ErrorListControl;
                        var waited = Stopwatch.StartNew();
                        while ((errorList.GetLatestProblems() == null || errorList.GetLatestProblems().ErrorCount < 2) && waited.ElapsedMilliseconds < 30000)
                            Application.DoEvents();

                        ((ToolStripButton)typeof(ErrorListControl).GetField("btnLimitToCurrentTab", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(errorList)).PerformClick();
                        domain.SetData("limited", Rows(errorList));

                        main.ActivateTab(main.GetTabbedControls().Single(t => ((TabbedEditorControl)t).Document == log));
                        domain.SetData("log activated", Rows(errorList));

                        main.ActivateTab(main.GetTabbedControls().Single(t => ((TabbedEditorControl)t).Document == call));
                        domain.SetData("call activated", Rows(errorList));
                    }
                    finally
                    {
                        gui.CloseProject(true);
                    }
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
