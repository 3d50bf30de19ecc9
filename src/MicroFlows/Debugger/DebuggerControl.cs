/*
 * Runs a dock panel that connects the modeler to a runtime debugger, lists the microflows paused
 * at breakpoints and sends step or continue commands for the selected one. StartDebugging creates
 * a DebuggerClient and subscribes to its events. It starts a session with the enabled breakpoints,
 * replays the microflows already paused, then begins receiving live events. Events and disconnects
 * from the client go through MainForm.Execute before they touch pausedMicroflows or the grid. The
 * _client field is the shared connection state, and Reset clears it along with every paused entry.
 * Blocking calls run under a progress dialog and failures are unwrapped from ProgressException,
 * while commands run on a BackgroundWorker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.M2EE;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.MicroFlows.Debugger;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.VersionControl;
using NLog;

namespace Zenranix.Modeler.MicroFlows.Debugger
{
	public class DebuggerControl : ModelerDockControl
	{
		private static readonly Logger logger = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Paused microflows keyed by debug id; an entry is added or overwritten per debug event,
		/// removed when a command is issued for it, and the grid reads its values.
		/// </summary>
		private readonly Dictionary<Guid, PausedMicroflow> pausedMicroflows = new Dictionary<Guid, PausedMicroflow>();
		private readonly ConnectDebuggerForm connectForm = new ConnectDebuggerForm();
		/// <summary>
		/// Maps each command button to the command it sends; OnCommandButtonClick looks up the
		/// clicked sender here, and selection changes enable or disable every key.
		/// </summary>
		private readonly Dictionary<ToolStripButton, DebuggerCommand> commandButtons;
		/// <summary>
		/// Null means disconnected; IsConnected and btnConnect_Click both test this field.
		/// </summary>
		private DebuggerClient _client;
		/// <summary>
		/// Only used for the connect button tooltip once connected.
		/// </summary>
		private string runtimeUrl = "";

		public DebuggerControl()
		{
			InitializeComponent();

			toolStrip.Renderer = new ToolStripProfessionalRenderer(CustomProfessionalColors.Instance);
			commandButtons = new Dictionary<ToolStripButton, DebuggerCommand>
			{
				{ btnStepInto, DebuggerCommand.StepInto },
				{ btnStepOver, DebuggerCommand.StepOver },
				{ btnStepOut, DebuggerCommand.StepOut },
				{ btnContinue, DebuggerCommand.Continue }
			};
		}

		public bool IsConnected => _client != null;

		public ConnectionMode ConnectionMode { get; private set; }

		/// <summary>
		/// Raised on every SetUIState call, including when the state did not actually change.
		/// </summary>
		public event Action IsConnectedChanged;
		/// <summary>
		/// Raised with null when the grid selection is cleared.
		/// </summary>
		public event Action<PausedMicroflow> ActivePausedMicroflowChanged;

		public override void Init(IDockControlContainer container)
		{
			base.Init(container);

			pausedMicroflowsGrid.Init(() => pausedMicroflows.Values, InitPausedMicroflowsGrid);
			SetUIState(UIState.Disconnected);

			// Attaches automatically whenever the locally run runtime starts, using the runner
			// client's password; nothing happens if the runner has no client.
			ModelerGui.Instance.Runner.RuntimeStarted += () =>
			{
				var client = ModelerGui.Instance.Runner.Client;
				if (client != null)
					StartLocalDebugging(client.Password);
			};
		}

		protected override void ProjectClosed(IProject project)
		{
			base.ProjectClosed(project);
			StopDebugging();
		}

		protected override void DockClosing(CancelEventArgs eventArgs)
		{
			base.DockClosing(eventArgs);

			// Closing is refused while any microflow is still paused, since closing the dock would
			// leave no way to resume them.
			if (pausedMicroflows.Count > 0)
			{
				Dialogs.Info("The debugger dock cannot be closed, because there are still paused microflows.");
				eventArgs.Cancel = true;
			}
		}

		private static void InitPausedMicroflowsGrid(GridConfig<PausedMicroflow> config)
		{
			config.AddImageColumn("", 24, pausedMicroflow => pausedMicroflow.GetMicroflowImage()).FixedWidth(true);
			config.AddTextColumn("Paused microflow/rule", 10, pausedMicroflow => pausedMicroflow.GetMicroflowName());
			config.AddTextColumn("Object", 10, pausedMicroflow => pausedMicroflow.GetMicroflowObjectName());
		}

		/// <summary>
		/// The entry is dropped and the grid rebuilt before the command is sent, so the UI updates
		/// at once; if the runtime pauses again it arrives as a new debug event.
		/// </summary>
		private void IssueCommand(DebuggerCommand command, Guid debugId)
		{
			pausedMicroflows.Remove(debugId);
			pausedMicroflowsGrid.Rebuild();

			ClientDoAsync(c => c.IssueCommand(command, debugId), HandleException);
		}

		private void ClientDoSync(string message, Action<DebuggerClient> action)
		{
			// Wraps the action in a Func returning true so the generic overload can be reused.
			ClientDoSync(message, c =>
			{
				action.Invoke(c);
				return true;
			});
		}

		private T ClientDoSync<T>(string message, Func<DebuggerClient, T> action)
		{
			// Runs the call under a progress dialog; callers catch ProgressException and read its
			// InnerException for the real error.
			return _client.Apply(c =>
				Dialogs.ProgressDo(message, () => action.Invoke(c)));
		}

		internal void ClientDoAsync(Action<DebuggerClient> action, Action<Exception> onError = null)
		{
			// The client is captured once so the worker keeps using it even if Reset clears
			// _client meanwhile.
			var client = _client;
			if (client == null)
				return;

			var bw = new BackgroundWorker();
			bw.DoWork += (sender, args) => action.Invoke(client);
			bw.RunWorkerCompleted += (sender, args) =>
			{
				if (args.Error != null)
				{
					// Without onError the exception is rethrown from the completion handler.
					if (onError != null)
						onError.Invoke(args.Error);
					else
						throw args.Error;
				}
			};
			bw.RunWorkerAsync();
		}

		private static void HandleException(Exception exception)
		{
			// Maps each DebuggerException type to its own message; an unknown type throws, and any
			// other exception gets the generic error dialog.
			var debuggerException = exception as DebuggerException;
			if (debuggerException != null)
			{
				switch (debuggerException.Type)
				{
					case DebuggerExceptionType.NotFound:
						Dialogs.Info("Unable to connect to a debugger at the specified location.");
						return;
					case DebuggerExceptionType.Unauthorized:
						Dialogs.Info("Incorrect debugger password specified.");
						return;
					case DebuggerExceptionType.Client:
						Dialogs.Error("A protocol error occurred while communicating with the debugger.\r\n\r\nError message: " + exception.Message, exception.ToString());
						return;
					case DebuggerExceptionType.Server:
						Dialogs.Error("A server error occurred while communicating with the debugger.\r\n\r\nError message: " + exception.Message, exception.ToString());
						return;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}

			Dialogs.Error("An error occurred while communicating with the debugger.\r\n\r\nError message: " + exception.Message, exception.ToString());
		}

		/// <summary>
		/// Rebuilds every open microflow editor tab after the paused selection changes.
		/// </summary>
		private static void RefreshMicroflowEditors()
		{
			foreach (var openMicroflow in ModelerGui.Instance.MainForm.GetTabbedEditorControls().OfType<MicroFlowEditor>())
				openMicroflow.RebuildContents();
		}

		/// <summary>
		/// Returns false when the runtime rejected the breakpoint. A Client-type error means this
		/// location cannot take a breakpoint, and the message tells the user it will be disabled.
		/// </summary>
		public bool AddBreakpoint(string microflowName, string objectID, string condition)
		{
			try
			{
				ClientDoSync("Adding breakpoint...", c => c.AddBreakpoint(microflowName, objectID, condition));
				return true;
			}
			catch (ProgressException ex)
			{
				var debuggerException = ex.InnerException as DebuggerException;
				if (debuggerException != null && debuggerException.Type == DebuggerExceptionType.Client)
					Dialogs.Info("You cannot add a breakpoint here to the running application. The breakpoint will be disabled.", "Error message: " + ex.InnerException.Message + ".");
				else
					HandleException(ex.InnerException);

				return false;
			}
		}

		/// <summary>
		/// Errors are reported to the user but not returned to the caller.
		/// </summary>
		public void RemoveBreakpoint(string objectID)
		{
			try
			{
				ClientDoSync("Removing breakpoint...", c => c.RemoveBreakpoint(objectID));
			}
			catch (ProgressException ex)
			{
				HandleException(ex.InnerException);
			}
		}

		/// <summary>
		/// The connect button stays enabled in both states; only its text and tooltip change.
		/// </summary>
		private void SetUIState(UIState state)
		{
			switch (state)
			{
				case UIState.Disconnected:
					btnConnect.Enabled = true;
					btnConnect.Text = "Connect...";
					btnConnect.ToolTipText = "";
					break;
				case UIState.Connected:
					btnConnect.Enabled = true;
					btnConnect.Text = "Disconnect";
					btnConnect.ToolTipText = "Connected to " + runtimeUrl;
					break;
				default:
					throw new ArgumentOutOfRangeException("state");
			}

			RaiseIsConnectedChanged();
		}

		public void StartLocalDebugging(string adminPassword)
		{
			var config = ModelerGui.Instance.Project.Settings.ActiveConfiguration;
			var adminPort = config.AdminPortNumber;
			var password = Guid.NewGuid().ToString();

			try
			{
				Dialogs.ProgressDo("Enabling debugger...", () => new M2EEClient("http://127.0.0.1:" + adminPort, adminPassword).EnableDebugger(password));
			}
			catch (ProgressException ex)
			{
				var innerException = ex.InnerException;
				// A wrapped WebException is unwrapped so the dialog shows the network error rather
				// than the M2EE wrapper.
				if (innerException is M2EEException && innerException.InnerException is System.Net.WebException)
					innerException = innerException.InnerException;
				Dialogs.Info("An error occurred while enabling the debugger. Are you sure that the runtime is running?\r\n\r\nError message: " + innerException.Message, innerException.ToString());
				return;
			}

			var runtimePort = config.RuntimePortNumber;
			StartDebugging("http://127.0.0.1:" + runtimePort + "/debugger/", password, ConnectionMode.Local);
		}

		private void StartDebugging(string url, string password, ConnectionMode mode)
		{
			// For remote sessions every local breakpoint is disabled first, so
			// GetEnabledBreakpoints below yields none and the session starts without breakpoints.
			if (mode == ConnectionMode.Remote)
				DisableAllBreakpoints();

			runtimeUrl = url;
			ConnectionMode = mode;

			// Handlers are attached before the session starts, but live events only flow after
			// StartReceivingEvents below.
			_client = new DebuggerClient(url, password, ModelerGui.Instance.GetApplicationTitle());
			_client.DebugEventReceived += ClientOnDebugEventReceived;
			_client.Disconnected += ClientOnDisconnected;

			StartSessionResult result;
			try
			{
				var breakpoints = GetEnabledBreakpoints().SelectNotNull(bp => bp.ToDebuggerBreakpoint());
				result = ClientDoSync("Starting debugging session...", c => c.StartSession(breakpoints));
			}
			catch (ProgressException ex)
			{
				// On failure the client is dropped and the UI stays in the disconnected state.
				_client = null;
				HandleException(ex.InnerException);
				return;
			}

			var runtimeVersion = result.RuntimeVersion;
			// A version mismatch only warns and the session continues; development builds skip the
			// check.
			if (!ModelerVersion.IsDevelopmentVersion() && runtimeVersion != ModelerVersion.GetVersionText())
				Dialogs.Warning("The remote runtime version (" + runtimeVersion + ") is different from the version of this Modeler. This might lead to unpredictable results.");

			if (result.ProjectId != ModelerGui.Instance.Project.ID)
				Dialogs.Warning("The currently opened project does not match the project being debugged. This means that break locations cannot be visualized and no breakpoints can be set.");

			// Microflows already paused when connecting go through the same handler as live
			// events.
			foreach (var debugEvent in result.PausedMicroflows)
				ClientOnDebugEventReceived(debugEvent);

			// Live events start only after the replay, then the UI switches to connected.
			_client.StartReceivingEvents();
			SetUIState(UIState.Connected);
		}

		public void StopDebugging()
		{
			// Event delivery is stopped first so no new pauses arrive while the session is torn
			// down.
			var client = _client;
			if (client != null)
				client.StopReceivingEvents();

			try
			{
				ClientDoSync("Stopping debugging session...", c => c.StopSession());
			}
			catch (ProgressException ex)
			{
				HandleException(ex.InnerException);
			}

			// Reset runs even if stopping the session failed.
			Reset();
		}

		private void Reset()
		{
			_client = null;
			pausedMicroflows.Clear();
			pausedMicroflowsGrid.Rebuild();
			SetUIState(UIState.Disconnected);
		}

		private void RaiseIsConnectedChanged()
		{
			// Copy reference to make thread-safe
			var temp = IsConnectedChanged;

			if (temp != null)
				temp();
		}

		/// <summary>
		/// Called from the client's event source and from StartDebugging. Execute puts the work on
		/// the main form. If the unit is not a MicroflowBase, the entry is still added with a null
		/// microflow.
		/// </summary>
		private void ClientOnDebugEventReceived(DebugEvent debugEvent)
		{
			ModelerGui.Instance.MainForm.Execute(() =>
			{
				ModelerGui.Instance.MainForm.ActivateDebuggerDock();

				var unitDict = ModelerGui.Instance.Project.BuildUnitDictionary();
				var microflow = unitDict.GetOrDefault(debugEvent.MicroflowId) as MicroflowBase;
				var microflowObject = microflow.Apply(mf => mf.GetAllStorageObjects<MicroFlowObject>().FirstOrDefault(obj => obj.ID == debugEvent.MicroflowObjectID));
				var pausedMicroflow = new PausedMicroflow(debugEvent, microflow, microflowObject);

				pausedMicroflows[debugEvent.DebugId] = pausedMicroflow;
				pausedMicroflowsGrid.Rebuild();
				pausedMicroflowsGrid.SelectObject(pausedMicroflow);
				ModelerGui.Instance.MainForm.Flash();
			});
		}

		/// <summary>
		/// All three disconnect types end in Reset; they differ only in how the user is told.
		/// </summary>
		private void ClientOnDisconnected(DisconnectedType type, Exception exception)
		{
			ModelerGui.Instance.MainForm.Execute(() =>
			{
				switch (type)
				{
					case DisconnectedType.Exception:
						logger.ErrorException("Debugging was disconnected.", exception);
						Reset();
						break;
					case DisconnectedType.SessionTakeover:
						Dialogs.Info("Debugging was disconnected, because someone else connected to the debugger.");
						Reset();
						break;
					case DisconnectedType.Silent:
						Reset();
						break;
					default:
						throw new ArgumentOutOfRangeException("type");
				}
			});
		}

		private void btnConnect_Click(object sender, EventArgs e)
		{
			if (_client == null)
				Connect();
			else
				StopDebugging();
		}

		/// <summary>
		/// Local mode starts with admin password "1" and replaces it with the runtime control
		/// client's password when ClientDo invokes the callback. Remote mode uses the URL and
		/// password typed in the form.
		/// </summary>
		public void Connect()
		{
			if (!connectForm.ShowDialog("Connect Debugger", "", 512))
				return;

			string adminPassword;
			switch (connectForm.ConnectTo)
			{
				case ConnectionMode.Local:
					adminPassword = "1";
					ModelerGui.Instance.MainForm.ConsoleControl.RuntimeControl.ClientDo(client => adminPassword = client.Password);
					StartLocalDebugging(adminPassword);
					break;
				case ConnectionMode.Remote:
					StartDebugging(connectForm.Url, connectForm.Password, ConnectionMode.Remote);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private static void DisableAllBreakpoints()
		{
			foreach (var breakpoint in GetEnabledBreakpoints())
				breakpoint.SetEnabled(false);
		}

		/// <summary>
		/// Returns a materialized list, so callers such as DisableAllBreakpoints iterate a snapshot
		/// while changing Enabled.
		/// </summary>
		private static List<Breakpoint> GetEnabledBreakpoints()
		{
			return Breakpoint.GetBreakpoints().Where(b => b.Enabled).ToList();
		}

		private PausedMicroflow GetSelectedPausedMicroflow()
		{
			return pausedMicroflowsGrid.GetSelectedObjects().OfType<PausedMicroflow>().FirstOrDefault();
		}

		/// <summary>
		/// Returns the selected entry's object only when it belongs to the given microflow,
		/// otherwise null.
		/// </summary>
		public MicroFlowObject GetActivePausedObject(MicroflowBase microflow)
		{
			return GetSelectedPausedMicroflow().Apply(p => p.Microflow != microflow ? null : p.MicroflowObject);
		}

		/// <summary>
		/// Includes the selected entry too; entries whose object could not be resolved are skipped.
		/// </summary>
		public IEnumerable<MicroFlowObject> GetInactivePausedObjects(MicroflowBase microflow)
		{
			return pausedMicroflows.Values.Where(p => p.Microflow == microflow).SelectNotNull(p => p.MicroflowObject);
		}

		/// <summary>
		/// Opens the editor at the paused object, refreshes editors, toggles the command buttons
		/// and notifies listeners, in that order.
		/// </summary>
		private void pausedMicroflowsGrid_SelectionChanged()
		{
			var pausedMicroflow = GetSelectedPausedMicroflow();
			if (pausedMicroflow != null)
				DocumentUtil.Edit(pausedMicroflow.Microflow, pausedMicroflow.MicroflowObject, false);

			RefreshMicroflowEditors();

			// The command buttons are only enabled with a selection.
			foreach (var button in commandButtons.Keys)
				button.Enabled = (pausedMicroflow != null);

			if (ActivePausedMicroflowChanged != null)
				ActivePausedMicroflowChanged(pausedMicroflow);
		}

		private void OnCommandButtonClick(object sender, EventArgs e)
		{
			var pausedMicroflow = GetSelectedPausedMicroflow();
			if (pausedMicroflow == null)
				return;
			// The cast and lookup rely on only the four command buttons being wired to this
			// handler.
			IssueCommand(commandButtons[(ToolStripButton)sender], pausedMicroflow.DebugEvent.DebugId);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent()
		{
            this.pausedMicroflowsGrid = new Zenranix.Modeler.Utility.Grids.Grid();
            this.toolStrip = new Zenranix.Modeler.Utility.ToolStripEx();
            this.btnConnect = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnStepInto = new System.Windows.Forms.ToolStripButton();
            this.btnStepOver = new System.Windows.Forms.ToolStripButton();
            this.btnStepOut = new System.Windows.Forms.ToolStripButton();
            this.btnContinue = new System.Windows.Forms.ToolStripButton();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // pausedMicroflowsGrid
            // 
            this.pausedMicroflowsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pausedMicroflowsGrid.Location = new System.Drawing.Point(0, 25);
            this.pausedMicroflowsGrid.Name = "pausedMicroflowsGrid";
            this.pausedMicroflowsGrid.Size = new System.Drawing.Size(808, 506);
            this.pausedMicroflowsGrid.TabIndex = 0;
            this.pausedMicroflowsGrid.SelectionChanged += new System.Action(this.pausedMicroflowsGrid_SelectionChanged);
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnConnect,
            this.toolStripSeparator1,
            this.btnStepInto,
            this.btnStepOver,
            this.btnStepOut,
            this.btnContinue});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(808, 25);
            this.toolStrip.TabIndex = 5;
            // 
            // btnConnect
            // 
            this.btnConnect.Image = global::Zenranix.Modeler.Properties.Resources.DebuggerConnect;
            this.btnConnect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(81, 22);
            this.btnConnect.Text = "Connect...";
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // btnStepInto
            // 
            this.btnStepInto.Image = global::Zenranix.Modeler.Properties.Resources.DebuggerStepInto;
            this.btnStepInto.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnStepInto.Name = "btnStepInto";
            this.btnStepInto.Size = new System.Drawing.Size(74, 22);
            this.btnStepInto.Text = "Step into";
            this.btnStepInto.Click += new System.EventHandler(this.OnCommandButtonClick);
            // 
            // btnStepOver
            // 
            this.btnStepOver.Image = global::Zenranix.Modeler.Properties.Resources.DebuggerStepOver;
            this.btnStepOver.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnStepOver.Name = "btnStepOver";
            this.btnStepOver.Size = new System.Drawing.Size(76, 22);
            this.btnStepOver.Text = "Step over";
            this.btnStepOver.Click += new System.EventHandler(this.OnCommandButtonClick);
            // 
            // btnStepOut
            // 
            this.btnStepOut.Image = global::Zenranix.Modeler.Properties.Resources.DebuggerStepOut;
            this.btnStepOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnStepOut.Name = "btnStepOut";
            this.btnStepOut.Size = new System.Drawing.Size(71, 22);
            this.btnStepOut.Text = "Step out";
            this.btnStepOut.Click += new System.EventHandler(this.OnCommandButtonClick);
            // 
            // btnContinue
            // 
            this.btnContinue.Image = global::Zenranix.Modeler.Properties.Resources.DebuggerContinue;
            this.btnContinue.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.Size = new System.Drawing.Size(76, 22);
            this.btnContinue.Text = "Continue";
            this.btnContinue.Click += new System.EventHandler(this.OnCommandButtonClick);
            // 
            // DebuggerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pausedMicroflowsGrid);
            this.Controls.Add(this.toolStrip);
            this.Name = "DebuggerControl";
            this.Size = new System.Drawing.Size(808, 531);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		private Zenranix.Modeler.Utility.Grids.Grid pausedMicroflowsGrid;
		private Zenranix.Modeler.Utility.ToolStripEx toolStrip;
		private System.Windows.Forms.ToolStripButton btnStepInto;
		private System.Windows.Forms.ToolStripButton btnStepOver;
		private System.Windows.Forms.ToolStripButton btnStepOut;
		private System.Windows.Forms.ToolStripButton btnContinue;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton btnConnect;

		#endregion

		#region Enums

		/// <summary>
		/// Drives SetUIState; any other value throws.
		/// </summary>
		private enum UIState
		{
			Disconnected,
			Connected
		}

		#endregion
	}
}
