/*
 * Fills the existing Run menu with Run, Stop, a default log level submenu and debugger connect and
 * disconnect items. InitOnStrip creates all the item fields, so it must run before Update or
 * GetLogLevel, or those will dereference null fields. The log level items act as one radio group
 * whose checked item GetLogLevel maps to a LogLevel. Update and the debugger's IsConnectedChanged
 * event set the items' enabled state from whether a project is loaded, whether the runner is
 * running and whether the debugger is connected.
 */
using System;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.MicroFlows.Debugger;
using Zenranix.Modeler.Properties;
using Zenranix.M2EE;

namespace Zenranix.Modeler.MainForms {
	[Export(typeof(IMenuStripProvider))]
	internal class RunCategoryMenuStripProvider : IMenuStripProvider {
		public static readonly Image ImgStopRun = Resources.stop_and_run;
		public static readonly Image ImgRun = Resources.run;

		private ToolStripMenuItem stopItem;
		private ToolStripMenuItem runItem;
		private ToolStripMenuItem mnuConnectDebugger;
		private ToolStripMenuItem mnuDisconnectDebugger;
		private ToolStripMenuItem mnuLogLevelTrace;
		private ToolStripMenuItem mnuLogLevelDebug;
		private ToolStripMenuItem mnuLogLevelInfo;
		private ToolStripMenuItem mnuLogLevelWarning;
		private ToolStripMenuItem mnuLogLevelError;
		private ToolStripMenuItem mnuLogLevelCritical;

		public void InitOnStrip(MenuStrip menuStrip) {
			// Find with false searches only the strip's top-level items, and indexing [0] throws
			// if no item has that name.
			var runCategory = (ToolStripMenuItem)menuStrip.Items.Find("runToolStripMenuItem", false)[0];

			SetStopItem();
			SetRunItem();
			InitDebuggerItems();
			var mnuDefaultLogLevel = GetMnuDefaultLogLevel();

			var mnuItems = runCategory.DropDownItems;
			mnuItems.Add(runItem);
			mnuItems.Add(stopItem);
			mnuItems.Add(new ToolStripSeparator());
			mnuItems.Add(mnuDefaultLogLevel);
			mnuItems.Add(new ToolStripSeparator());
			mnuItems.Add(mnuConnectDebugger);
			mnuItems.Add(mnuDisconnectDebugger);

			// Keeps the debugger items in step when the connection changes between calls to
			// Update.
			DebuggerControl.IsConnectedChanged += () => UpdateDebuggerButtons();
		}

		void UpdateDebuggerButtons() {
			// With no project loaded, both debugger items are disabled whatever the connection
			// state.
			mnuConnectDebugger.Enabled = ModelerGui.Instance.Project != null && !DebuggerControl.IsConnected;
			mnuDisconnectDebugger.Enabled = ModelerGui.Instance.Project != null && DebuggerControl.IsConnected;
		}

		private ToolStripMenuItem GetMnuDefaultLogLevel() {
			mnuLogLevelTrace = new System.Windows.Forms.ToolStripMenuItem();
			// mnuLogLevelTrace
			mnuLogLevelTrace.Name = "mnuLogLevelTrace";
			mnuLogLevelTrace.Size = new System.Drawing.Size(152, 22);
			mnuLogLevelTrace.Text = "&Trace";
			mnuLogLevelTrace.Click += new System.EventHandler(mnuLogLevelItem_Click);
			// mnuLogLevelDebug
			mnuLogLevelDebug = new System.Windows.Forms.ToolStripMenuItem();
			mnuLogLevelDebug.Name = "mnuLogLevelDebug";
			mnuLogLevelDebug.Size = new System.Drawing.Size(152, 22);
			mnuLogLevelDebug.Text = "&Debug";
			mnuLogLevelDebug.Click += new System.EventHandler(mnuLogLevelItem_Click);
			// mnuLogLevelInfo
			mnuLogLevelInfo = new System.Windows.Forms.ToolStripMenuItem();
			// Info starts checked, so GetLogLevel returns INFO until the user picks another level.
			mnuLogLevelInfo.Checked = true;
			mnuLogLevelInfo.CheckState = System.Windows.Forms.CheckState.Checked;
			mnuLogLevelInfo.Name = "mnuLogLevelInfo";
			mnuLogLevelInfo.Size = new System.Drawing.Size(152, 22);
			mnuLogLevelInfo.Text = "&Info";
			mnuLogLevelInfo.Click += new System.EventHandler(mnuLogLevelItem_Click);
			// mnuLogLevelWarning
			mnuLogLevelWarning = new System.Windows.Forms.ToolStripMenuItem();
			mnuLogLevelWarning.Name = "mnuLogLevelWarning";
			mnuLogLevelWarning.Size = new System.Drawing.Size(152, 22);
			mnuLogLevelWarning.Text = "&Warning";
			mnuLogLevelWarning.Click += new System.EventHandler(mnuLogLevelItem_Click);
			// mnuLogLevelError
			mnuLogLevelError = new System.Windows.Forms.ToolStripMenuItem();
			mnuLogLevelError.Name = "mnuLogLevelError";
			mnuLogLevelError.Size = new System.Drawing.Size(152, 22);
			mnuLogLevelError.Text = "&Error";
			mnuLogLevelError.Click += new System.EventHandler(mnuLogLevelItem_Click);
			// mnuLogLevelCritical
			mnuLogLevelCritical = new System.Windows.Forms.ToolStripMenuItem();
			mnuLogLevelCritical.Name = "mnuLogLevelCritical";
			mnuLogLevelCritical.Size = new System.Drawing.Size(152, 22);
			mnuLogLevelCritical.Text = "&Critical";
			mnuLogLevelCritical.Click += new System.EventHandler(mnuLogLevelItem_Click);

			var mnuDefaultLogLevel = new ToolStripMenuItem();
			mnuDefaultLogLevel.DropDownItems.AddRange(new ToolStripItem[] {
					 mnuLogLevelTrace,
					 mnuLogLevelDebug,
					 mnuLogLevelInfo,
					 mnuLogLevelWarning,
					 mnuLogLevelError,
					 mnuLogLevelCritical});

			mnuDefaultLogLevel.Name = "mnuDefaultLogLevel";
			mnuDefaultLogLevel.Size = new System.Drawing.Size(279, 22);
			mnuDefaultLogLevel.Text = "Default &log level";

			return mnuDefaultLogLevel;
		}

		/// <summary>
		/// Checks only the clicked item and unchecks the other five, which keeps exactly one level
		/// checked.
		/// </summary>
		private void mnuLogLevelItem_Click(object sender, EventArgs e) {
			mnuLogLevelTrace.Checked = sender == mnuLogLevelTrace;
			mnuLogLevelDebug.Checked = sender == mnuLogLevelDebug;
			mnuLogLevelInfo.Checked= sender == mnuLogLevelInfo;
			mnuLogLevelWarning.Checked = sender == mnuLogLevelWarning;
			mnuLogLevelError.Checked = sender == mnuLogLevelError;
			mnuLogLevelCritical.Checked = sender == mnuLogLevelCritical;
		}

		private void SetRunItem() {
			this.runItem = new System.Windows.Forms.ToolStripMenuItem();
			this.runItem.Image = Resources.run;
			this.runItem.Name = "mnuRun";
			this.runItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.runItem.Size = new System.Drawing.Size(279, 22);
			this.runItem.Text = "&Run";

			this.runItem.Click += (object sender, EventArgs args) => ModelerGui.Instance.MenuProjectRun();
		}

		private void SetStopItem() {
			this.stopItem = new System.Windows.Forms.ToolStripMenuItem();
			this.stopItem.Image = Resources.stop;
			this.stopItem.Name = "mnuStop";
			// Stop uses Shift+F5, next to Run's F5.
			this.stopItem.ShortcutKeys = Keys.F5 | Keys.Shift;
			this.stopItem.Size = new System.Drawing.Size(279, 22);
			this.stopItem.Text = "&Stop";

			this.stopItem.Click += (object sender, EventArgs args) => ModelerGui.Instance.MenuProjectStop();
		}

		private void InitDebuggerItems() {
			this.mnuConnectDebugger = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuConnectDebugger.Image = Resources.DebuggerConnect;
			this.mnuConnectDebugger.Name = "mnuConnectDebugger";
			this.mnuConnectDebugger.Size = new System.Drawing.Size(279, 22);
			this.mnuConnectDebugger.Text = "Connect &debugger...";
			this.mnuConnectDebugger.Click += (sender, e) => DebuggerControl.Connect();
			// mnuDisconnectDebugger
			this.mnuDisconnectDebugger = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDisconnectDebugger.Name = "mnuDisconnectDebugger";
			this.mnuDisconnectDebugger.Size = new System.Drawing.Size(279, 22);
			this.mnuDisconnectDebugger.Text = "Disconnect d&ebugger";
			this.mnuDisconnectDebugger.Click += (sender, e) => DebuggerControl.StopDebugging();
		}

		/// <summary>
		/// Read from the main form on each access rather than cached in a field.
		/// </summary>
		private static DebuggerControl DebuggerControl {
			get { return ModelerGui.Instance.MainForm.DebuggerControl; }
		}

		/// <summary>
		/// Checks run from most to least verbose, and the first checked item wins. CRITICAL is the
		/// fallback, so it is returned when Critical is checked, and also if none were.
		/// </summary>
		public LogLevel GetLogLevel() {
			if (mnuLogLevelTrace.Checked)
				return LogLevel.TRACE;
			if( mnuLogLevelDebug.Checked)
				return LogLevel.DEBUG;
			if (mnuLogLevelInfo.Checked)
				return LogLevel.INFO;
			if (mnuLogLevelWarning.Checked)
				return LogLevel.WARNING;
			if (mnuLogLevelError.Checked)
				return LogLevel.ERROR;
			return LogLevel.CRITICAL;
		}

		public void Update() {
			bool appLoaded = ModelerGui.Instance.Project != null;
			runItem.Enabled = appLoaded;
			bool running = ModelerGui.Instance.Runner.Running;
			stopItem.Enabled = appLoaded && running;
			// While the runner is running, the Run item shows the stop-and-run image instead of
			// the plain run image.
			runItem.Image = running ? ImgStopRun : ImgRun;
			UpdateDebuggerButtons();
		}

		public float Weight {
			get { return 0f; }
		}
	}
}
