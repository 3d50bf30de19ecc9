using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;
using Zenranix.M2EE;

namespace Zenranix.Modeler.Tests.M2EE
{
    /// <summary>
    /// Starts the runtime stand-in (stubs/RuntimeServer, built here with the JDK) through M2EERunner and talks to it
    /// with M2EEClient and the console control.
    /// </summary>
    public partial class M2EERunnerTests : IDisposable, IClassFixture<RuntimeStandIn>
    {
        /// <summary>
        /// Fixed JVM path; the bitness test also reads this file's header.
        /// </summary>
        private const string Java = "/usr/bin/java";

        private readonly string dir;
        private readonly string runtimeDir;
        private readonly string deploymentDir;
        private readonly Guid projectId = Guid.NewGuid();
        private readonly M2EERunner runner = new M2EERunner();

        public M2EERunnerTests(RuntimeStandIn runtime)
        {
            // xUnit creates one instance per test, so each test gets a fresh folder and shares no
            // deployment or log files.
            dir = Path.Combine(Path.GetTempPath(), "m2ee-tests-" + Guid.NewGuid().ToString("N"));
            deploymentDir = Path.Combine(dir, "deployment");
            Directory.CreateDirectory(Path.Combine(deploymentDir, "model"));
            // This ProjectID is what the debugger session reports back.
            File.WriteAllText(Path.Combine(deploymentDir, "model", "metadata.json"),
                "{\"RuntimeVersion\":\"1.0.0\",\"ProjectID\":\"" + projectId + "\"}");

            runtimeDir = runtime.Dir;
        }

        public void Dispose()
        {
            // Stops any server a test left running before its deployment folder is deleted.
            runner.ForceQuit();
            runner.EnsureStopped(5000);
            Directory.Delete(dir, true);
        }

        internal static int FreePort()
        {
            // Port 0 lets the OS pick a free port; it is released at once, so another process
            // could take it before it is used.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Every config gets its own HTTP port and a random password so that servers from different
        /// tests do not collide.
        /// </summary>
        internal M2EEConfig Config(int adminPort, string runtimeDirectory = null)
        {
            return new M2EEConfig
            {
                RuntimeDir = runtimeDirectory ?? runtimeDir,
                BaseDir = deploymentDir,
                JvmArguments = "-Dfile.encoding=UTF-8 -Dorg.osgi.service.http.port=" + FreePort(),
                JvmExePath = Java,
                M2EELogDir = Path.Combine(deploymentDir, "log"),
                ServerPassword = Guid.NewGuid().ToString(),
                ServerPort = adminPort,
                ServerPortPublic = false
            };
        }

        private class AdminConsole : IAdminConsole
        {
            /// <summary>
            /// Runs the action synchronously, so PerformStartup has finished, and onFinish has run,
            /// by the time it returns.
            /// </summary>
            public void StartAction(string statusText, Action action, Action onFinish)
            {
                action();
                if (onFinish != null)
                    onFinish();
            }

            public string GetDdlCommandsLogDir() { return Path.GetTempPath(); }
            public bool CanStartServer() { return true; }
            public void StartServer() { }
            public bool CanStopServer() { return true; }
            public void StopServer() { }
            public bool SupportsAdvancedActions() { return true; }
        }

        /// <summary>
        /// Pumps messages while waiting, because UI handlers only run when the loop does; gives up
        /// after 15 seconds and returns the final check.
        /// </summary>
        internal static bool WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 15000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            return condition();
        }

        [Fact]
        public void TheConsoleShowsTheLogOfTheStartedServerUntilItShutsDown()
        {
            var exited = false;
            runner.ServerProcessExited += () => exited = true;
            var client = runner.Start(Config(FreePort()), () => false);
            Assert.True(runner.IsRunning);

            using (var control = new M2EERuntimeControl())
            {
                // Reading Handle forces the window handle to exist before the control is used.
                Assert.NotEqual(IntPtr.Zero, control.Handle);
                control.Init(new AdminConsole());
                control.AttachTo(client);
                var started = false;
                control.PerformStartup(new StartupInfo(runtimeDir, FreePort(), "", deploymentDir), () => started = true);
                Assert.True(started);

                var logView = (ListView)control.Controls.Find("logView", true).Single();
                // Column 3 of a log row holds the message text.
                Func<bool> showsStart = () => logView.Items.Cast<ListViewItem>().Any(i => i.SubItems[3].Text.StartsWith("Application started"));
                Assert.True(WaitFor(showsStart));

                control.Shutdown();
                Assert.True(runner.EnsureStopped(5000));
                Assert.True(WaitFor(() => exited));
                Assert.False(runner.IsRunning);
            }
            Assert.Contains("Application started", File.ReadAllText(Path.Combine(deploymentDir, "log", "m2ee_log.txt")));
        }

        [Fact]
        public void ServerErrorsAndNetworkErrorsAreTold()
        {
            var config = Config(FreePort());
            var client = runner.Start(config, () => false);
            client.Start(true);

            // A second start is refused by the server itself; the exception carries the action
            // name and the server's message.
            var serverError = Assert.Throws<M2EEException>(() => client.Start(true));
            Assert.True(serverError.IsServerError);
            Assert.Equal("start", serverError.RequestActionName);
            Assert.Contains("already been started", serverError.ServerMessage);

            // A wrong password fails at the HTTP level, so it is not a server error and it wraps
            // the WebException.
            var wrongPassword = Assert.Throws<M2EEException>(() => new M2EEClient("http://127.0.0.1:" + config.ServerPort, "wrong").ReloadModel());
            Assert.False(wrongPassword.IsServerError);
            Assert.IsType<WebException>(wrongPassword.InnerException);
        }

        [Fact]
        public void ATakenAdminPortIsTold()
        {
            // Keeping the listener open holds the port, and the runner must report that exact
            // port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                var port = ((IPEndPoint)listener.LocalEndpoint).Port;
                Assert.Equal(port, Assert.Throws<PortInUseException>(() => runner.Start(Config(port), () => false)).Port);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void AServerThatEndsDuringStartupGivesItsLog()
        {
            // With a runtime folder that does not exist, the server ends during startup; the error
            // carries its log, which names runtimelauncher.jar.
            var error = Assert.Throws<UnableToStartServerException>(() => runner.Start(Config(FreePort(), Path.Combine(dir, "none")), () => false));
            Assert.Contains("runtimelauncher.jar", error.ServerLog);
        }

        [Fact]
        public void TheBitnessOfAnExecutableIsReadFromItsHeader()
        {
            // The JVM matches the OS bitness; a JSON file has no executable header, so the result
            // is Unknown.
            Assert.Equal(Environment.Is64BitOperatingSystem ? BinaryType.Bit64 : BinaryType.Bit32, BinaryFileTypeInformation.GetBinaryType(Java));
            Assert.Equal(BinaryType.Unknown, BinaryFileTypeInformation.GetBinaryType(Path.Combine(deploymentDir, "model", "metadata.json")));
        }
    }
}
