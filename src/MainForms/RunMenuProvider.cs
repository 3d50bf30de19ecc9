/*
 * Fills the existing Run menu with run, stop, configuration, log level and debugger items, and
 * keeps their state in step with the loaded project. InitOnStrip must run first, because it
 * creates the item fields that Update, UpdateLocalRunConfigurations, GetLogLevel and
 * RunModeChanged read. A run item sets the shared RunProjectPlugin's ActiveRunMode before asking
 * the GUI to run, and that plugin's RunModeChanged event moves the F5 shortcut to the matching
 * item. The chosen configuration is stored in the GUI settings, keyed by project file path.
 */
namespace Zenranix.Modeler.MainForms
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;
	using Zenranix.Modeler.MicroFlows.Debugger;
	using Zenranix.Modeler.Plugins.Gui;
	using Zenranix.Modeler.Properties;
	using Zenranix.Modeler.Runners;
	using Zenranix.Modeler.Settings;
	using Zenranix.Modeler.Utility;
	using M2EE=Zenranix.M2EE;

	[Export(typeof(IMenuStripProvider))]
	public class RunMenuProvider : IMenuStripProvider
	{
		private ToolStripMenuItem runLocallyItem;
		private ToolStripMenuItem runInSandboxItem;
		private ToolStripMenuItem stopItem;
		private ToolStripMenuItem configurationsItem;
		private ToolStripMenuItem defaultLogLevelItem;
		private ToolStripMenuItem mnuConnectDebugger;
		private ToolStripMenuItem mnuDisconnectDebugger;

		public void InitOnStrip(MenuStrip menuStrip)
		{
			var runMenu = GetRunMenu(menuStrip);
			var items = new List<ToolStripItem>();

			AddRunAndStopItems(items);
			items.Add(new ToolStripSeparator());
			AddConfigurationsItem(items);
			AddDefaultLogLevelItem(items);
			items.Add(new ToolStripSeparator());
			AddDebuggerItems(items);
            
			runMenu.DropDownItems.AddRange(items.ToArray());
		}

		public static ToolStripMenuItem GetRunMenu(MenuStrip menuStrip)
		{
			// The match is on the exact text, including the ampersand mnemonic marker; First
			// throws InvalidOperationException when no such menu exists.
			return menuStrip.Items.OfType<ToolStripMenuItem>().First(m => m.Text == "&Run");
		}

		private void AddRunAndStopItems(List<ToolStripItem> items)
		{
			runLocallyItem = new ToolStripMenuItem("Run &locally", imgRun);
			runLocallyItem.Click += (s, e) =>
				{
					GuiPluginBase<RunProjectPlugin>.Instance.ActiveRunMode = ProjectRunMode.Locally;
					ModelerGui.Instance.MenuProjectRun();
				};
			items.Add(runLocallyItem);

			// Stop takes Shift+F5, because plain F5 goes to whichever run item RunModeChanged
			// selects.
			stopItem = new ToolStripMenuItem("&Stop", Resources.stop) { ShortcutKeys = Keys.F5 | Keys.Shift };
			stopItem.Click += (sender, args) => ModelerGui.Instance.MenuProjectStop();
			items.Add(stopItem);

			items.Add(new ToolStripSeparator());

			runInSandboxItem = new ToolStripMenuItem("Run in &sandbox", imgRunOrDeployToCloud);
			runInSandboxItem.Click += (s, e) =>
				{
					GuiPluginBase<RunProjectPlugin>.Instance.ActiveRunMode = ProjectRunMode.Sandbox;
					ModelerGui.Instance.MenuProjectRun();
				};
			items.Add(runInSandboxItem);

			GuiPluginBase<RunProjectPlugin>.Instance.RunModeChanged += RunModeChanged;
			// The handler is called once directly with Locally, so Run locally holds F5 until the
			// plugin reports another mode.
			RunModeChanged(ProjectRunMode.Locally);
		}

		private void AddConfigurationsItem(List<ToolStripItem> items)
		{
			configurationsItem = new ToolStripMenuItem("&Configuration");
			items.Add(configurationsItem);
		}

		private void AddDefaultLogLevelItem(List<ToolStripItem> items)
		{
			defaultLogLevelItem = CreateDefaultLogLevelMenuItem();
			items.Add(defaultLogLevelItem);
		}

		private void AddDebuggerItems(List<ToolStripItem> items)
		{
			mnuConnectDebugger = new ToolStripMenuItem("Connect &debugger...", Resources.DebuggerConnect);
			mnuConnectDebugger.Click += (s, e) => DebuggerControl.Connect();
			mnuDisconnectDebugger = new ToolStripMenuItem("Disconnect d&ebugger");
			mnuDisconnectDebugger.Click += (s, e) => DebuggerControl.StopDebugging();
			// The debugger items are refreshed here on connection changes and also in Update; both
			// places require a loaded project.
			DebuggerControl.IsConnectedChanged += () =>
				{
					mnuConnectDebugger.Enabled = ModelerGui.Instance.Project != null && !DebuggerControl.IsConnected;
					mnuDisconnectDebugger.Enabled = ModelerGui.Instance.Project != null && DebuggerControl.IsConnected;
				};
			items.Add(mnuConnectDebugger);
			items.Add(mnuDisconnectDebugger);
		}

		private static ToolStripMenuItem CreateDefaultLogLevelMenuItem()
		{
			// One checkable item is created per LogLevel value, in the order EnumUtil returns
			// them.
			var logLevelItems = EnumUtil.GetValues<M2EE.LogLevel>().Select(CreateLogLevelMenuItem).ToList();
			// A single shared handler gives radio-button behaviour: the clicked item is checked
			// and every other one is unchecked.
			EventHandler clickListener = (s, e) =>
				{
					foreach (ToolStripMenuItem item in logLevelItems)
					{
						item.Checked = s == item;
					}
				};
			foreach (var item in logLevelItems)
			{
				item.Click += clickListener;
			}
			var logLevelMenuItem = new ToolStripMenuItem("Default &log level");
			logLevelMenuItem.DropDownItems.AddRange(logLevelItems.ToArray<ToolStripItem>());
			return logLevelMenuItem;
		}

		private static ToolStripMenuItem CreateLogLevelMenuItem(M2EE.LogLevel logLevel)
		{
			// The ampersand makes the first letter of the level its mnemonic. Only error starts
			// checked, and Tag carries the enum value that GetLogLevel reads back.
			return new ToolStripMenuItem("&" + logLevel) { Checked = (logLevel == M2EE.LogLevel.error), Tag = logLevel};
		}

		public M2EE.LogLevel GetLogLevel()
		{
			// The click handler keeps exactly one item checked, so this returns the last level
			// picked, or error if none was picked.
			return (M2EE.LogLevel) defaultLogLevelItem.DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Checked).Tag;
		}

		private void RunModeChanged(ProjectRunMode runMode)
		{
			// Both shortcuts are cleared before one is assigned, so F5 never stays on the item for
			// the previous mode.
			runLocallyItem.ShortcutKeys = Keys.None;
			runInSandboxItem.ShortcutKeys = Keys.None;
			var item = runMode == ProjectRunMode.Locally ? runLocallyItem : runInSandboxItem;
			item.ShortcutKeys = Keys.F5;
		}

		static readonly Bitmap imgRun = Resources.run;

		static readonly Bitmap imgRunOrDeployToCloud = Resources.RunOrDeployToCloud;

		public static readonly Image StopAndRunImage = Resources.stop_and_run;

		public static Image RunImage
		{
			// The run icon follows the active mode: the plain run image for Locally, and the
			// run-or-deploy image otherwise.
			get { return GuiPluginBase<RunProjectPlugin>.Instance.ActiveRunMode == ProjectRunMode.Locally ? imgRun : imgRunOrDeployToCloud; }
		}

		public void Update()
		{
			// Sandbox running also needs the plugin's IsSandbox flag. While a runner is active,
			// Run locally shows the stop-and-run image.
			bool projectLoaded = ModelerGui.Instance.Project != null;
			bool runnerIsRunning = ModelerGui.Instance.Runner.Running;

			runLocallyItem.Enabled = projectLoaded;
			runLocallyItem.Image = runnerIsRunning ? StopAndRunImage : imgRun;

			runInSandboxItem.Enabled = projectLoaded && GuiPluginBase<RunProjectPlugin>.Instance.IsSandbox;

			stopItem.Enabled = projectLoaded && runnerIsRunning;
			configurationsItem.Enabled = projectLoaded;

			mnuConnectDebugger.Enabled = projectLoaded && !DebuggerControl.IsConnected;
			mnuDisconnectDebugger.Enabled = projectLoaded && DebuggerControl.IsConnected;
		}

		public void UpdateLocalRunConfigurations()
		{
			// The submenu is rebuilt from scratch, so repeated calls do not duplicate entries.
			configurationsItem.DropDownItems.Clear();

			IServerConfiguration activeConfiguration = GetActiveConfiguration();

			foreach (IServerConfiguration configuration in ModelerGui.Instance.Project.Settings.ConfigurationsSorted)
			{
				var item = new ToolStripMenuItem();
				item.Text = configuration.Name;
				item.Tag = configuration;
				item.Click += mnuConfiguration_Click;
				configurationsItem.DropDownItems.Add(item);

				// Configurations are matched by ID, not by reference.
				if (activeConfiguration.ID == configuration.ID)
				{
					item.Checked = true;
				}
			}

			// Writing the resolved configuration back makes a fallback to the first configuration
			// the project's active one.
			ModelerGui.Instance.Project.Settings.ActiveConfiguration = activeConfiguration;
		}

		private void mnuConfiguration_Click(object sender, System.EventArgs e)
		{
			foreach (var item in configurationsItem.DropDownItems.Cast<ToolStripMenuItem>())
			{
				item.Checked = sender == item;
			}

			var menuItem = (ToolStripMenuItem) sender;
			// Tag holds the configuration attached in UpdateLocalRunConfigurations, cast here to
			// the concrete ServerConfiguration.
			ServerConfiguration newActiveConfiguration = (ServerConfiguration) menuItem.Tag;
			if (newActiveConfiguration != null)
			{
				// The choice is saved under the project file path as an ID string, which is the
				// same key and format GetActiveConfiguration reads. Raising StructureChanged then
				// notifies the project's listeners.
				ModelerGui.Instance.Settings.SetActiveConfigurationID(newActiveConfiguration.GetProject().FilePath, newActiveConfiguration.ID.ToString());
				newActiveConfiguration.GetProject().RaiseStructureChanged();
			}
		}

		private IServerConfiguration GetActiveConfiguration()
		{
			ReadOnlyList<IServerConfiguration> configurations = ModelerGui.Instance.Project.Settings.Configurations;
			string activeConfigurationID = ModelerGui.Instance.Settings.GetActiveConfigurationID(ModelerGui.Instance.Project.FilePath);
			// Example: if the stored ID matches none of the configurations, the first
			// configuration in Configurations order is used instead.
			return configurations.FirstOrDefault(c => c.ID.ToString() == activeConfigurationID) ?? configurations.FirstOrDefault();
		}

		private static DebuggerControl DebuggerControl
		{
			get { return ModelerGui.Instance.MainForm.DebuggerControl; }
		}

		public float Weight
		{
			// A weight of 0 places this provider ahead of any positive-weight provider in
			// MenuStripRegistry's ascending order.
			get { return 0; }
		}
	}
}
