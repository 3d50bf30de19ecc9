/*
 * Wraps an M2EE runner to start, update and stop the local server and keeps the main form in step
 * with it. Start either asks the running runtime to reload its model or launches a new server with
 * a freshly built JVM argument list, then hands the client to the console control. Stop waits for
 * a graceful shutdown and can force-quit on request. When the server process exits, a handler
 * clears Client, resets the deployment buttons and console through MainForm.Execute, and raises
 * RuntimeStopped. Both events are raised through MainForm.ExecuteAsync.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Deployment
{
    /// <summary>
    /// Start/stop a local server.
    /// </summary>
    public class Runner : IRunner
    {
        readonly IModelerGui modelerGui;
        /// <summary>
        /// Owns the server process: Running and Stop read its state, and its exit event drives the
        /// cleanup registered in the constructor.
        /// </summary>
        readonly M2EE.M2EERunner m2ee;

        public event Action RuntimeStarted;
        [PublicAPI]
        public event Action RuntimeStopped;

        public Runner(IModelerGui modelerGui)
        {
            this.modelerGui = modelerGui;
            m2ee = new M2EE.M2EERunner();
            // Client is cleared before the UI work, so it is already null when listeners hear of
            // the exit. UI updates go through MainForm.Execute.
            m2ee.ServerProcessExited += delegate
            {
                this.Client = null;
                modelerGui.MainForm.Execute(delegate
                                                {
                                                    modelerGui.MainForm.UpdateDeploymentButtons(false);
                                                    modelerGui.MainForm.ConsoleControl.Reset();
                                                });
                
                OnRuntimeStopped();
            };
        }

        public bool Running
        {
            get { return m2ee.IsRunning; }
        }

        /// <summary>
        /// Set by a normal start and left unchanged by a model update. It is null before any start,
        /// after a failed start and after the server process exits.
        /// </summary>
        [CanBeNull]
        internal M2EE.M2EEClient Client
        {
            get; private set;
        }

        /// <summary>
        /// The console dock is shown in both cases. The update path reloads the model through the
        /// console's runtime control and keeps the current Client. A failed start leaves the
        /// deployment buttons and the console untouched.
        /// </summary>
        public void Start(IProject project, bool updateRunningProject)
        {
            modelerGui.MainForm.ActivateConsoleDock();
            
            if (updateRunningProject)
            {
                Dialogs.ProgressDo("Updating model...", () => modelerGui.MainForm.ConsoleControl.RuntimeControl.ClientDo(c => c.ReloadModel()));
                return;
            }
            
            Client = StartM2EE(project);
            
            if (Client == null) 
                return;
                
            modelerGui.MainForm.UpdateDeploymentButtons(true);

            var startupInfo = modelerGui.MainForm.GetStartupInfo();
            
            modelerGui.MainForm.ConsoleControl.Start(Client, startupInfo, OnRuntimeStarted);
        }
        
        /// <summary>
        /// Passed to ConsoleControl.Start as its callback; with no subscribers nothing is queued.
        /// </summary>
        void OnRuntimeStarted()
        {
            if (RuntimeStarted != null)
            {
                modelerGui.MainForm.ExecuteAsync(() => RuntimeStarted());
            }
        }

        void OnRuntimeStopped()
        {
            if (RuntimeStopped != null)
            {
                modelerGui.MainForm.ExecuteAsync(() => RuntimeStopped());
            }
        }

        /// <summary>
        /// Wraps the start in a progress dialog. TryStartM2EE handles its known failures itself,
        /// and anything surfacing as a ProgressException gets a generic error with the inner
        /// exception as details. Returns null on any failure.
        /// </summary>
        [CanBeNull]
        M2EE.M2EEClient StartM2EE(IProject project)
        {
            M2EE.M2EEClient client = null;

            try
            {
                Dialogs.ProgressDo(false, true, info =>
                                          {
                                              info.ReportMessage("Starting server...");
                                              IServerConfiguration config = project.Settings.ActiveConfiguration;

                                              client = TryStartM2EE(info, config);
                                          });
            }
            catch (ProgressException pex)
            {
                Dialogs.Error("An unknown error occurred while starting the server.", pex.InnerException.ToString());
            }

            return client;
        }

        /// <summary>
        /// Each attempt uses a new random GUID as the server password, and cancellation is polled
        /// through the progress info. A failed start, a Cancel on the port question or an
        /// incompatible JDK returns null after its dialog.
        /// </summary>
        [CanBeNull]
        private M2EE.M2EEClient TryStartM2EE(IProgressInfo info, IServerConfiguration config)
        {
            M2EE.M2EEClient client = null;
                
            try
            {
                client = m2ee.Start(new M2EE.M2EEConfig
                                        {
                                            RuntimeDir = Locations.RuntimeDir,
                                            BaseDir = config.GetProject().DeploymentDir,
                                            JvmArguments = GetJavaArgs(config, Locations.GetJavaExePath(modelerGui)),
                                            JvmExePath = Locations.GetJavaExePath(modelerGui),
                                            M2EELogDir = Path.Combine(config.GetProject().DeploymentDir, "log"),
                                            ServerPassword = Guid.NewGuid().ToString(),
                                            ServerPort = config.AdminPortNumber,
                                            ServerPortPublic = !config.AdminPortOnlyLocal,
                                        }, () => info.CancellationPending);
            }
            catch (M2EE.UnableToStartServerException usex)
            {
                Dialogs.Error("The server failed to start. See details for the server log.", usex.ServerLog);
            }
            catch (M2EE.PortInUseException pex)
            {
                string extraText = "It appears that port " + pex.Port + " is already in use. Please exit the application that uses that port, " +
                            "or change the port number for this application in the Server tab of the Project Settings dialog.";

                // Retry calls this method again with the same configuration, adding a stack level
                // each time until the port frees up or the user cancels.
                if (Dialogs.AskWarning(extraText, new []{"Retry", "Cancel"}, "Retry") == "Retry")
                    return TryStartM2EE(info, config);
            }
            catch (M2EE.InvalidJdkException)
            {
                if (Dialogs.AskError("Unable to start the server, because the installed JDK version is not compatible. Please install a compatible JDK version." +
                                     "\r\n\r\nSee the 'System Requirements' page of the reference guide for more information about supported JDK versions.",
                                     InvalidJdkDecision.OpenDocumentation) == InvalidJdkDecision.OpenDocumentation)
                {
                    HelpUtil.OpenHelpPage("System+Requirements");
                }
            }

            return client;
        }
        
        /// <summary>
        /// Returns true when no server is running or it stopped, and false when the user cancels or
        /// anything throws. The console stops first, then EnsureStopped is given a 5000 timeout. If
        /// that fails, the user chooses between leaving the server running (Cancel, the default)
        /// and ForceQuit.
        /// </summary>
        public bool Stop()
        {
            if (!m2ee.IsRunning)
                return true;

            modelerGui.MainForm.ConsoleControl.Stop();

            try
            {
                bool stopped = false;
                Dialogs.ProgressDo("Waiting for server to shut down...", () => stopped = m2ee.EnsureStopped(5000));
                
                if (stopped)
                    return true;

                if (Dialogs.AskQuestion("Failed to shut down the server. Do you want to force it to stop?", new[] { "Force quit", "Cancel" }, "Cancel") == "Cancel")
                    return false;

                m2ee.ForceQuit();
            }
            catch (Exception ex)
            {
                Dialogs.Error("Stopping server failed.", ex.ToString());
                return false;
            }

            return true;
        }

        private string GetJavaArgs(IServerConfiguration config, string javaExePath, bool debug = false)
        {
            return GetJavaArgsList(modelerGui, config, javaExePath, debug).Separated(" ");
        }

        /// <summary>
        /// Arguments come in this order: IPv4 preference, native library path, UTF-8 encoding, temp
        /// dir, an optional heap cap, then security emulation and the Felix config outside debug
        /// mode, then the trimmed extra parameters as one entry, and finally the HTTP port. Debug
        /// mode changes path quoting and drops the security and Felix entries.
        /// </summary>
        public static IEnumerable<string> GetJavaArgsList(IModelerGui modelerGui, IServerConfiguration config, string javaExePath, bool debug = false)
        {
            var result = new List<string>();

            M2EE.BinaryType binaryFileType = M2EE.BinaryFileTypeInformation.GetBinaryType(javaExePath);
            string deploymentDir = config.GetProject().DeploymentDir;

            result.Add("-Djava.net.preferIPv4Stack=true");
            // The native library path joins the runtime's native libraries, chosen by the java.exe
            // bitness, with the project's userlib, separated by the system's path separator (';' on Windows).
            result.Add(String.Format("-Djava.library.path={0}", 
                QuotedPath(String.Format("{0}{2}{1}", PathUtil.ToUnixStyle(Path.Combine(Locations.RuntimeDir, "lib", GetLibDir(binaryFileType))),
                                                    PathUtil.ToUnixStyle(Path.Combine(deploymentDir, "model", "lib", "userlib")), Path.PathSeparator), debug)));

            result.Add("-Dfile.encoding=UTF-8");
            result.Add(String.Format("-Djava.io.tmpdir={0}", QuotedPath(PathUtil.ToUnixStyle(Path.Combine(deploymentDir, "data", "tmp")), debug)));

            // Zero means no cap; for example, 512 gives "-Xmx512M".
            if (config.MaxJavaHeapSize != 0)
            {
                result.Add(string.Format("-Xmx{0}M", config.MaxJavaHeapSize));
            }

            if (!debug)
            {
                // Emulation follows the configuration. It is turned off only when experimental
                // features are on and the DisableCloudSecurity setting is set as well.
                bool doEmulateCloudSecurity = config.EmulateCloudSecurity &&
                    (!modelerGui.IncludeExperimentalFeatures || !modelerGui.Settings.DisableCloudSecurity);

                if (doEmulateCloudSecurity)
                {
                    // These paths keep native separators, unlike the Unix-style paths above.
                    result.Add(String.Format("-Djava.security.policy=={0}", QuotedPath(Path.Combine(deploymentDir, "data", ".policy"), false)));
                    result.Add("-Dorg.osgi.framework.security=\"osgi\"");
                    result.Add(String.Format("-Dcom.zenranix.policy.file={0}", QuotedPath(Path.Combine(deploymentDir, "data", "security.policy"), false)));
                }

                result.Add("-Dfelix.config.properties=file:run/felixconfig.properties");
            }

            if (config.ExtraJvmParameters.Trim() != "")
            {
                result.Add(config.ExtraJvmParameters.Trim());
            }

            result.Add(string.Format("-Dorg.osgi.service.http.port={0}", config.RuntimePortNumber));

            return result;
        }

        /// <summary>
        /// Wraps the path in double quotes, and debug mode also surrounds those with single quotes.
        /// For example, C:/p becomes "C:/p" normally and '"C:/p"' in debug mode.
        /// </summary>
        private static string QuotedPath(string path, bool debug)
        {
            return String.Format(debug ? "'\"{0}\"'" : "\"{0}\"", path);
        }

        /// <summary>
        /// Any binary type other than Bit64 maps to x86.
        /// </summary>
        private static string GetLibDir(M2EE.BinaryType binaryFileType)
        {
            return binaryFileType == M2EE.BinaryType.Bit64 ? "x64" : "x86";
        }

        /// <summary>
        /// Answer type for AskError; only OpenDocumentation, which is also the default, opens the
        /// help page.
        /// </summary>
        private enum InvalidJdkDecision
        {
            [Description("Open system requirements page")] OpenDocumentation,
            [UsedImplicitly] OK
        }
    }
}
