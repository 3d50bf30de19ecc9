/*
 * Hosts one M2EERuntimeControl that fills this dockable panel, and forwards start, stop, detach
 * and clear requests to it. It also acts as the IAdminConsole the runtime control is handed in
 * Init. That console runs server requests under a progress dialog and reports failures in error
 * dialogs. Server start and stop are routed to the modeler's global run and stop menu commands.
 * Closing a project clears the runtime control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Properties;
using Zenranix.M2EE;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.Plugins.Gui;
using Zenranix.Modeler.Runners;

namespace Zenranix.Modeler.Deployment
{
    public class ConsoleControl : ModelerDockControl, IAdminConsole
	{
		/// <summary>
		/// InitializeComponent never assigns this container, so Dispose skips it while it stays
		/// null.
		/// </summary>
		private System.ComponentModel.IContainer components;
        private M2EERuntimeControl runtimeControl;

		public ConsoleControl()
		{
			InitializeComponent();
		}
        
        public M2EERuntimeControl RuntimeControl {
            get { return runtimeControl; }
        }

        /// <summary>
        /// The base initialisation runs first; then the runtime control receives this panel, which
        /// implements IAdminConsole.
        /// </summary>
        public override void Init(IDockControlContainer container)
        {
            base.Init(container);
            runtimeControl.Init(this);
        }

        protected override void ProjectClosed(IProject project)
        {
            Clear();
        }
        
        /// <summary>
        /// Attaching comes first so that PerformStartup runs against the given client; onSuccess is
        /// passed through unchanged.
        /// </summary>
        public void Start(M2EEClient client, StartupInfo info, Action onSuccess) {
            runtimeControl.AttachTo(client);
            runtimeControl.PerformStartup(info, onSuccess);
        }
        
        public void Stop(){
            runtimeControl.Shutdown();
        }
        
        /// <summary>
        /// Reset only detaches the runtime control from its client; it does not call Shutdown.
        /// </summary>
        public void Reset() {
            runtimeControl.Detach();
        }
        
        private void Clear() {
            runtimeControl.Clear();
        }
        
        /// <summary>
        /// Runs the action under a progress dialog and calls onFinish exactly once, whether the
        /// action succeeds or fails. Only ProgressException is caught, and its InnerException is
        /// what gets reported. Any other exception propagates without calling onFinish.
        /// </summary>
        void IAdminConsole.StartAction(string statusText, Action action, Action onFinish)
        {
            var doOnFinish = new Action(() => {
                if (onFinish != null)
                    onFinish();
            });

            // On failure onFinish runs first and the error dialog is shown after it.
            var doOnError = new Action<Exception>(e => {
                if (onFinish != null)
                    onFinish();
                
                var serverError = e as M2EEException;
                // An M2EEException flagged as a server error shows the server's action name,
                // message, cause and stack trace; any other exception shows its full ToString.
                if (serverError != null && serverError.IsServerError) 
                    Dialogs.Error("The server was unable to complete the request due to an error."
                                        , String.Format("Request action: {0}\r\nMessage: {1}\r\nCause: {2}\r\nStack trace: {3}"
                                        , serverError.RequestActionName, serverError.ServerMessage
                                        , serverError.ServerCause, serverError.ServerStackTrace));
                else {
                    Dialogs.Error("An error occurred while communicating with the server.", e.ToString());
                }
            });

            
            // onFinish is called outside the try, so an exception it throws is not mistaken for a
            // failure of the action, which would call onFinish a second time.
            var success = false;
            try
            {
                Dialogs.ProgressDo(statusText, action);
                success = true;
            }
            catch (Utility.Progress.ProgressException e)
            {
                doOnError(e.InnerException);
            }

            if (success)
                doOnFinish();
        }

        string IAdminConsole.GetDdlCommandsLogDir()
        {
            // For example, a deployment directory D gives D\data\database.
            return System.IO.Path.Combine(ModelerGui.Instance.Project.DeploymentDir, "data", "database");
        }
        
        bool IAdminConsole.CanStartServer()
        {
            return true;
        }
        
        void IAdminConsole.StartServer()
        {
            // The run mode is set to local before the run command fires, so that command starts a
            // local server.
            RunProjectPlugin.Instance.ActiveRunMode = ProjectRunMode.Locally;
            ModelerGui.Instance.MenuProjectRun();
        }

        bool IAdminConsole.CanStopServer()
        {
            return true;
        }
        
        void IAdminConsole.StopServer()
        {
            ModelerGui.Instance.MenuProjectStop();
        }

        bool IAdminConsole.SupportsAdvancedActions()
        {
            return true;
        }

        

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
                components.Dispose();
			base.Dispose(disposing);
		}

        private void InitializeComponent()
        {
            this.runtimeControl = new Zenranix.M2EE.M2EERuntimeControl();
            this.SuspendLayout();
            // 
            // runtimeControl
            // 
            this.runtimeControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.runtimeControl.Location = new System.Drawing.Point(0, 0);
            this.runtimeControl.Name = "runtimeControl";
            this.runtimeControl.Size = new System.Drawing.Size(512, 360);
            this.runtimeControl.TabIndex = 0;
            // 
            // ConsoleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.runtimeControl);
            this.Name = "MxSlotDock";
            this.Size = new System.Drawing.Size(512, 360);
            this.ResumeLayout(false);

        }
	}
}
