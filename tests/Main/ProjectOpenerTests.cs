using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MainForms;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Tests.Common;
using Zenranix.Modeler.Utility;
using File = System.IO.File;

namespace Zenranix.Modeler.Tests.Main
{
    /// <summary>
    /// Opening a project file that an older or newer Modeler saved (ProjectOpener's version check
    /// and convert step), or one that an undone extraction left.
    /// </summary>
    [Collection("Main window")]
    public class ProjectOpenerTests
    {
        /// <summary>A saved project whose file says that the given version wrote it.</summary>
        private static string SavedBy(string version)
        {
            var path = MainWindow.SavedProject();
            SQLiteConnector.Do(path, false, db => db.ExecuteNonQuery("UPDATE _MetaData SET _ProductVersion = ?;", version));
            return path;
        }

        private static string Version(string path)
        {
            return MetadataUtil.RetrieveMetadata(path).Value.ProductVersion;
        }

        [Fact]
        public void An550FileIsConvertedInPlaceAnd390And600FilesAreRefused()
        {
            string older = SavedBy("5.5.0"), tooOld = SavedBy("3.9.0"), newer = SavedBy("6.0.0");
            using (var user = new User().Answer("Warning", "Convert in-place").Answer("Error", "OK").Answer("Error", "OK"))
            {
                Assert.True(new ProjectOpener().OpenProject(older));
                Assert.False(new ProjectOpener().OpenProject(tooOld));
                Assert.False(new ProjectOpener().OpenProject(newer));

                Assert.Equal(new[]
                {
                    "The project file was created with version 5.5.0 of the Modeler. Do you want to convert it?",
                    "The project located at " + tooOld + " could not be opened, because it was created with version 3.9.0 of the Modeler. Please open it in any version in the range from 4.0.0 to 4.8.6 of the Modeler first.",
                    "The project located at " + newer + " could not be opened, because it was created with a newer version of the modeler (6.0.0)."
                }, user.Messages);
            }
            Assert.Equal(ModelerVersion.GetVersionText(), Version(older));
            Assert.Equal("5.5.0", Version(older + ".bak"));
            Assert.Null(MainWindow.Gui.Project);
            Assert.False(File.Exists(tooOld + ".lock"));
        }

        /// <summary>
        /// Two Create variables of a saved microflow extracted with "Extract submicroflow..." and the extraction undone: the new
        /// microflow is saved with the IDs of the objects it took, which the source has again. Opened again, each microflow's
        /// flows join its own objects.
        /// </summary>
        [Fact]
        public void AfterAnUndoneExtractionEachMicroflowOpensWithItsOwnObjects()
        {
            var path = MainWindow.SavedProject();
            MainWindow.Open(path);
            var module = MainWindow.Project.UserModules.Single();
            var source = new Microflow(module, "MF_A");
            source.Init();
            ProjectCheckTests.Drop(source, "Create variable", new Point(350, 200));
            ProjectCheckTests.Drop(source, "Create variable", new Point(200, 200));
            module.AddDocument(source, true, true);
            var selection = new Selection(source);
            selection.SetMany(source.ObjectCollection.Objects.OfType<ActionActivity>());
            using (new User().Then("Add Microflow", form => User.Press(form, "OK")))
                new MicroflowRefactoring(selection, source).Extract();
            source.UndoManager.Undo();
            MainWindow.CloseProject();

            MainWindow.Open(path);
            var microflows = MainWindow.Project.UserModules.Single().Documents.OfType<Microflow>().ToList();
            Assert.Equal(2, microflows.Count);
            foreach (var microflow in microflows)
                Assert.All(microflow.Flows.SelectMany(f => new[] { f.Origin, f.Destination }), end => Assert.Contains(end, microflow.ObjectCollection.Objects));
            MainWindow.CloseProject();
        }

        /// <summary>
        /// In developer mode, where the database logs are shown, DEV > Core > Toggle profiling puts the
        /// timing of an open into the program's log; the open shows no problems.
        /// </summary>
        [Fact]
        public void WithProfilingOnAnOpenShowsNoProblemsAndLogsItsTiming()
        {
            var experimental = typeof(ModelerGui).GetField("includeExperimentalFeatures", BindingFlags.Instance | BindingFlags.NonPublic);
            var strip = new MenuStrip();
            experimental.SetValue(MainWindow.Gui, true);
            PluginBase<MenuStripRegistry>.Instance.Providers.OfType<DevMenuStripProvider>().Single().InitOnStrip(strip);
            ToolStripItemCollection items = strip.Items;
            ToolStripMenuItem toggle = null;
            foreach (var text in new[] { "DEV", "Core", "Toggle profiling" })
            {
                toggle = items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
                items = toggle.DropDownItems;
            }
            toggle.PerformClick();
            try
            {
                Assert.True(MainWindow.Gui.Settings.ShowDatabaseLogs);
                using (new User())
                    MainWindow.Open(MainWindow.SavedProject());
                MainWindow.CloseProject();
            }
            finally
            {
                toggle.PerformClick();
                experimental.SetValue(MainWindow.Gui, false);
            }
            var logs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Zenranix", "Logs");
            Assert.Contains(Directory.GetFiles(logs), f => Regex.IsMatch(File.ReadAllText(f), @"Database Loaded \d+ units \(\d+ objects\) in \d+ ms\."));
        }
    }
}
