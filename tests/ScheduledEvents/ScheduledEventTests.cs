/*
 * Builds a project in memory, saves it to a temporary file, loads it back and checks the loaded
 * copy rather than the objects that were built. All model edits run inside a single
 * UndoManager.JustDo call. Create answers each event's name dialog from a Windows Forms timer that
 * polls the open forms; the timer only ticks while this thread runs a message loop, such as the
 * dialog's. The start-up configuration is read from the loaded project, so it also shows what
 * survived the save.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.M2EE;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.ScheduledEvents;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Tests.Model;
using Zenranix.Modeler.Utility;
using Module = Zenranix.Modeler.Projects.Module;

namespace Zenranix.Modeler.Tests.ScheduledEvents
{
    /// <summary>
    /// A scheduled event as a module's Add menu makes it (its document type asks for the name and
    /// creates it), checked, saved and loaded back, and listed by name in the start-up
    /// configuration that Run sends to the runtime when it is enabled.
    /// </summary>
    public class ScheduledEventTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own temporary path; the project is written there, and
        /// Dispose deletes it.
        /// </summary>
        private readonly string path = Path.GetTempFileName();

        public ScheduledEventTests()
        {
            ModelerCoreFixture.Start();
        }

        public void Dispose()
        {
            File.Delete(path);
        }

        /// <summary>Creates the document through its document type, pressing OK on the name dialog.</summary>
        private static ScheduledEvent Create(Module module, string name)
        {
            // The timer is disposed when Create returns, so no tick outlives the dialog it
            // answers.
            using (var actor = new Timer { Interval = 50 })
            {
                actor.Tick += (s, e) =>
                {
                    var form = Application.OpenForms.OfType<NameEditorForm>().FirstOrDefault();
                    if (form == null)
                        return;
                    // The timer stops before it acts, so a later tick cannot fill in another
                    // dialog.
                    actor.Stop();
                    form.Controls.OfType<TextBox>().Single().Text = name;
                    form.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                };
                actor.Start();
                // CreateDocument only makes the event; the caller still has to add it to the
                // module.
                return DocumentTypeRegistry.Instance.Get<ScheduledEvent>().CreateDocument(module, null).Value;
            }
        }

        private static string[] Errors(ScheduledEvent scheduledEvent)
        {
            // A fresh Problems collects only this event's findings, which are returned as their
            // messages.
            var problems = new Problems(new Usages());
            scheduledEvent.Check(problems);
            return problems.GetAllProblems().Select(p => p.Message).ToArray();
        }

        [Fact]
        public void AnEnabledEventIsCheckedSavedLoadedAndListedForTheRuntime()
        {
            var project = new Project();
            Module module = null;
            ScheduledEvent nightly = null, weekly = null;
            UndoManager.JustDo(null, () =>
            {
                project.Settings.AddConfiguration(new ServerConfiguration(project.Settings, "Default"));
                module = new Module(project, "Shop");
                project.AddModule(module, false);
                var cleanup = new Microflow(module, "SE_Cleanup");
                module.AddDocument(cleanup, false);

                nightly = Create(module, "NightlyCleanup");
                module.AddDocument(nightly, false);
                // A new event's only problem is its missing microflow; once the microflow,
                // interval and Enabled are set, no problems remain.
                Assert.Equal(new[] { "No microflow specified." }, Errors(nightly));
                nightly.MicroflowId = (MicroflowIdentifier)cleanup.Identifier;
                nightly.Interval = 15;
                nightly.IntervalType = IntervalType.Hour;
                nightly.Enabled = true;
                Assert.Empty(Errors(nightly));

                // This event is left disabled, so the runtime configuration must leave it out.
                weekly = Create(module, "WeeklyReport");
                module.AddDocument(weekly, false);
                weekly.MicroflowId = (MicroflowIdentifier)cleanup.Identifier;
            });
            Database.Create(path, project, null);

            var loaded = Database.Do(path, false, db => db.Load<Project>(null, false));
            loaded.FilePath = path;

            // Sorted by name so that index 0 is NightlyCleanup.
            var events = loaded.UserModules.Single().Documents.OfType<ScheduledEvent>().OrderBy(e => e.Name).ToList();
            Assert.Equal(new[] { "NightlyCleanup", "WeeklyReport" }, events.Select(e => e.Name));
            Assert.Equal("Shop.SE_Cleanup", events[0].MicroflowId.ToString());
            // The interval of 15 with IntervalType.Hour, traced through the save and the load.
            Assert.Equal("Every 15 hours", events[0].RepeatsAsString);
            Assert.Equal(new[] { true, false }, events.Select(e => e.Enabled));
            var configuration = new StartupInfoProvider(loaded, false, LogLevel.info).GetStartupInfo().Configuration;
            Assert.Equal("Specified", configuration["ScheduledEventExecution"]);
            // Only the enabled event is listed, qualified by its module's name.
            Assert.Equal("Shop.NightlyCleanup", configuration["MyScheduledEvents"]);
        }
    }
}
