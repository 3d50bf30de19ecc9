/*
 * Drives the Run menu that RunMenuProvider puts on a new menu strip, inside a GuiHost that holds
 * an in-memory project. NewProject gives each project the same two configurations, and Checked
 * reads which items of a submenu are ticked. After every project switch the test calls
 * UpdateLocalRunConfigurations before reading the ticks. It then switches to a second project and
 * back, and at the end turns the chosen log level and the active configuration into start-up
 * information.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.M2EE;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.MainForms;
using Zenranix.Modeler.MicroFlows.Debugger;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.Tests.Main;
using Zenranix.Modeler.Tests.Model;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Tests.MainForms
{
    public class RunMenuTests
    {
        /// <summary>
        /// The project exists only in memory with a file path set. Default is added first, and
        /// Acceptance is the only configuration with a database name, which the last assert reads
        /// back as "acceptance".
        /// </summary>
        private static Project NewProject(string path)
        {
            var project = new Project { FilePath = path };
            UndoManager.JustDo(null, () =>
            {
                project.Settings.AddConfiguration(new ServerConfiguration(project.Settings, "Default"));
                project.Settings.AddConfiguration(new ServerConfiguration(project.Settings, "Acceptance") { DatabaseName = "acceptance" });
            });
            return project;
        }

        /// <summary>
        /// Texts of the ticked direct items of a submenu, in menu order; OfType skips items that
        /// are not menu items.
        /// </summary>
        private static string[] Checked(ToolStripMenuItem menu)
        {
            return menu.DropDownItems.OfType<ToolStripMenuItem>().Where(i => i.Checked).Select(i => i.Text).ToArray();
        }

        /// <summary>
        /// The Run menu as the main form builds it (the registry's RunMenuProvider on the menu strip)
        /// and fills it when a project opens: a configuration chosen under Run > Configuration is
        /// the project's active one when it opens again after another project, which keeps its
        /// own; the level chosen under Default log level goes into the start-up information.
        /// </summary>
        [Fact]
        public void TheChosenConfigurationIsKeptPerProjectAndTheLogLevelReachesTheStartUpInformation()
        {
            ModelerCoreFixture.Start();
            var shop = NewProject("/projects/Shop/Shop.mpr");
            using (var host = new GuiHost(shop))
            {
                host.AddControl("DebuggerControl", new DebuggerControl());
                var provider = PluginBase<MenuStripRegistry>.Instance.Providers.OfType<RunMenuProvider>().Single();
                var strip = new MenuStrip();
                // The test makes the &Run item and adds it to the strip before InitOnStrip, so the
                // provider's Configuration and log-level submenus are then found inside it by
                // their texts, access-key ampersands included.
                var run = new ToolStripMenuItem("&Run");
                strip.Items.Add(run);
                provider.InitOnStrip(strip);
                var configurations = run.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Configuration");
                var logLevels = run.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "Default &log level");

                provider.UpdateLocalRunConfigurations();
                Assert.Equal(new[] { "Default" }, Checked(configurations));
                configurations.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "Acceptance").PerformClick();
                Assert.Equal(new[] { "Acceptance" }, Checked(configurations));

                // The other project shows its own first configuration, so Shop's choice is not
                // carried over to it.
                host.Gui.Project = NewProject("/projects/Other/Other.mpr");
                provider.UpdateLocalRunConfigurations();
                Assert.Equal(new[] { "Default" }, Checked(configurations));

                host.Gui.Project = shop;
                // With ActiveConfiguration cleared, Acceptance still comes back ticked and is set
                // as active again, so the choice is kept somewhere other than that property.
                shop.Settings.ActiveConfiguration = null;
                provider.UpdateLocalRunConfigurations();
                Assert.Equal(new[] { "Acceptance" }, Checked(configurations));
                Assert.Equal("Acceptance", shop.Settings.ActiveConfiguration.Name);

                // With no level chosen, only "&error" is ticked.
                Assert.Equal(new[] { "&error" }, Checked(logLevels));
                logLevels.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "&debug").PerformClick();
                Assert.Equal(new[] { "&debug" }, Checked(logLevels));
                // As the main form gives it to the runner (WindowsGUI.GetStartupInfo).
                var startupInfo = new StartupInfoProvider(shop, false, provider.GetLogLevel()).GetStartupInfo();
                // The chosen debug level arrives here, and Acceptance's database name shows that
                // the active configuration was used.
                Assert.Equal(LogLevel.debug, startupInfo.AutoSubscribeLogLevel);
                Assert.Equal("acceptance", startupInfo.Configuration["DatabaseName"]);
            }
        }
    }
}
