using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Zenranix.M2EE
{
    /// <summary>
    /// The server console: shows the server's log lines and has buttons to start and stop the
    /// server and to clear the log. The host (IAdminConsole) starts and stops the server and runs
    /// the requests behind its progress and error dialogs.
    /// </summary>
    public class M2EERuntimeControl : UserControl
    {
        private const int LOG_POLL_INTERVAL_MS = 500;

        private static ProfessionalColorTable colors;

        private readonly ToolStrip toolStrip;
        private readonly ToolStripButton btnStart;
        private readonly ToolStripButton btnStop;
        private readonly ToolStripButton btnClear;
        private readonly ToolStripDropDownButton btnAdvanced;
        private readonly ListView logView;

        private IAdminConsole adminConsole;
        private volatile M2EEClient client;
        // Each log poller runs while its generation is the current one.
        private int pollerGeneration;

        /// <summary>Sets the colours of every console made afterwards from the application's colour table.</summary>
        public static void InitColors(ProfessionalColorTable colorTable)
        {
            colors = colorTable;
        }

        public M2EERuntimeControl()
        {
            btnStart = new ToolStripButton("Run", null, delegate { adminConsole.StartServer(); }) { Name = "btnStart" };
            btnStop = new ToolStripButton("Stop", null, delegate { adminConsole.StopServer(); }) { Name = "btnStop" };
            btnClear = new ToolStripButton("Clear", null, delegate { Clear(); }) { Name = "btnClear" };
            btnAdvanced = new ToolStripDropDownButton("Advanced") { Name = "btnAdvanced", Alignment = ToolStripItemAlignment.Right };
            btnAdvanced.DropDownItems.Add("Reload model", null, delegate
            {
                adminConsole.StartAction("Updating model...", () => ClientDo(c => c.ReloadModel()), null);
            });

            toolStrip = new ToolStrip { Name = "toolStrip", GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top };
            toolStrip.Items.AddRange(new ToolStripItem[] { btnStart, btnStop, new ToolStripSeparator(), btnClear, btnAdvanced });
            if (colors != null)
                toolStrip.Renderer = new ToolStripProfessionalRenderer(colors);

            logView = new ListView
            {
                Name = "logView",
                Dock = DockStyle.Fill,
                View = View.Details,
                FullRowSelect = true,
                HeaderStyle = ColumnHeaderStyle.Nonclickable,
                Font = new Font(FontFamily.GenericMonospace, 9f)
            };
            logView.Columns.Add("Time", 140);
            logView.Columns.Add("Level", 70);
            logView.Columns.Add("Node", 120);
            logView.Columns.Add("Message", 600);

            Controls.Add(logView);
            Controls.Add(toolStrip);
            UpdateButtons();
        }

        public void Init(IAdminConsole console)
        {
            adminConsole = console;
            btnAdvanced.Visible = console.SupportsAdvancedActions();
            UpdateButtons();
        }

        public void AttachTo(M2EEClient m2eeClient)
        {
            client = m2eeClient;
            UpdateButtons();
        }

        /// <summary>
        /// Configures and starts the application on the attached server, showing its log from
        /// now on. When the database must be synchronized first and info asks for it, the user
        /// decides; the DDL commands are saved in the console's DDL log folder. onSuccess runs
        /// once the application has started.
        /// </summary>
        public void PerformStartup(StartupInfo info, Action onSuccess)
        {
            var startClient = client;
            StartLogPoller(startClient, info.AutoSubscribeLogLevel);

            var started = false;
            IList<string> ddlCommands = null;
            adminConsole.StartAction("Starting application...", () =>
            {
                startClient.UpdateAppContainerConfiguration(info.RuntimePort, info.ApplicationRootUrl);
                startClient.UpdateConfiguration(info.Configuration, info.Constants, info.AdminPassword, info.DeploymentDir, info.RuntimeDir);
                ddlCommands = startClient.Start(!info.AskToSyncDatabase);
                started = ddlCommands.Count == 0;
            }, null);

            if (!started && ddlCommands != null)
            {
                var ddlFile = SaveDdlCommands(ddlCommands);
                var question = "The database needs to be synchronized with the model (" + ddlCommands.Count +
                               " DDL commands, saved to " + ddlFile + "). Do you want to synchronize it now?";
                if (MessageBox.Show(this, question, "Synchronize database", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    adminConsole.StartAction("Synchronizing database...", () =>
                    {
                        startClient.ExecuteDdlCommands();
                        started = startClient.Start(true).Count == 0;
                    }, null);
                }
            }

            if (started)
                onSuccess();
        }

        private string SaveDdlCommands(IList<string> ddlCommands)
        {
            var dir = adminConsole.GetDdlCommandsLogDir();
            Directory.CreateDirectory(dir);
            var file = Path.Combine(dir, "ddl-commands_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".sql");
            File.WriteAllLines(file, ddlCommands);
            return file;
        }

        /// <summary>Stops showing the log and asks the server to shut down.</summary>
        public void Shutdown()
        {
            var shutdownClient = client;
            Interlocked.Increment(ref pollerGeneration);
            if (shutdownClient != null)
                adminConsole.StartAction("Shutting down server...", shutdownClient.Shutdown, null);
        }

        /// <summary>Lets go of the client, e.g. after the server process has ended.</summary>
        public void Detach()
        {
            Interlocked.Increment(ref pollerGeneration);
            client = null;
            UpdateButtons();
        }

        public void Clear()
        {
            OnUiThread(() => logView.Items.Clear());
        }

        /// <summary>Runs action on the attached client; does nothing when none is attached.</summary>
        public void ClientDo(Action<M2EEClient> action)
        {
            var current = client;
            if (current != null)
                action(current);
        }

        protected override void Dispose(bool disposing)
        {
            // A poller still running would otherwise post log lines to the disposed control.
            Interlocked.Increment(ref pollerGeneration);
            base.Dispose(disposing);
        }

        private void StartLogPoller(M2EEClient pollClient, LogLevel level)
        {
            var generation = Interlocked.Increment(ref pollerGeneration);
            var thread = new Thread(() =>
            {
                var from = 0;
                while (generation == pollerGeneration)
                {
                    try
                    {
                        var messages = pollClient.GetLogMessages(level, from, out from);
                        if (messages.Count > 0 && generation == pollerGeneration)
                            OnUiThread(() => AddLogMessages(messages));
                    }
                    catch (M2EEException)
                    {
                        // The server has gone (or refuses): the log ends here.
                        return;
                    }
                    Thread.Sleep(LOG_POLL_INTERVAL_MS);
                }
            }) { IsBackground = true, Name = "M2EE log poller" };
            thread.Start();
        }

        private void AddLogMessages(IEnumerable<LogMessage> messages)
        {
            logView.BeginUpdate();
            ListViewItem last = null;
            foreach (var message in messages)
            {
                last = new ListViewItem(new[] { message.Timestamp.ToString("yyyy-MM-dd HH:mm:ss"), message.Level, message.Node, message.Message });
                if (message.Level == "ERROR" || message.Level == "CRITICAL")
                    last.ForeColor = Color.DarkRed;
                else if (message.Level == "WARNING")
                    last.ForeColor = Color.DarkOrange;
                logView.Items.Add(last);
            }
            logView.EndUpdate();
            if (last != null)
                last.EnsureVisible();
        }

        private void UpdateButtons()
        {
            OnUiThread(() =>
            {
                var attached = client != null;
                btnStart.Enabled = !attached && adminConsole != null && adminConsole.CanStartServer();
                btnStop.Enabled = attached && adminConsole != null && adminConsole.CanStopServer();
            });
        }

        private void OnUiThread(Action action)
        {
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }
    }
}
