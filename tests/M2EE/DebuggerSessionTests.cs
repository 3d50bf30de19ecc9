using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;
using Zenranix.M2EE;
using Zenranix.Modeler.MicroFlows.Debugger;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Tests.Main;
using Zenranix.Modeler.Tests.Model;

namespace Zenranix.Modeler.Tests.M2EE
{
    /// <summary>
    /// Drives the microflow debugger client against the runtime stand-in started through M2EERunner.
    /// </summary>
    public partial class M2EERunnerTests
    {
        [Fact]
        public void ADebugSessionAddsAndRemovesBreakpointsUntilItStops()
        {
            var config = Config(FreePort());
            var runtimePort = FreePort();
            // The runtime port is set before Start so that the debugger URL below points at the
            // started runtime.
            var client = runner.Start(config, () => false);
            client.UpdateAppContainerConfiguration(runtimePort, "");
            client.Start(true);
            var url = "http://127.0.0.1:" + runtimePort + "/debugger/";
            // Until EnableDebugger has been called, the debugger endpoint answers NotFound.
            Assert.Equal(DebuggerExceptionType.NotFound,
                Assert.Throws<DebuggerException>(() => new DebuggerClient(url, "x", "tests").StartSession(new DebuggerBreakpoint[0])).Type);

            // Enabled through the admin port with the same password the debugger client uses
            // below.
            new M2EEClient("http://127.0.0.1:" + config.ServerPort, client.Password).EnableDebugger("secret");
            var debugger = new DebuggerClient(url, "secret", "tests");
            var disconnected = (DisconnectedType?)null;
            debugger.Disconnected += (type, exception) => disconnected = type;

            var session = debugger.StartSession(new[] { new DebuggerBreakpoint("MyModule.Flow", "a1", "") });
            // The session reports the ProjectID that the constructor wrote to metadata.json.
            Assert.Equal(projectId, session.ProjectId);
            Assert.Empty(session.PausedMicroflows);
            debugger.StartReceivingEvents();
            debugger.AddBreakpoint("MyModule.Flow", "b2", "$x > 1");
            debugger.RemoveBreakpoint("b2");
            // Removing a breakpoint that was already removed is a client error.
            Assert.Equal(DebuggerExceptionType.Client, Assert.Throws<DebuggerException>(() => debugger.RemoveBreakpoint("b2")).Type);

            debugger.StopSession();
            // The disconnection arrives asynchronously, hence WaitFor; a stopped session counts as
            // Silent.
            Assert.True(WaitFor(() => disconnected.HasValue));
            Assert.Equal(DisconnectedType.Silent, disconnected);
        }

        [Fact]
        public void StoppingTheEventsWhileAPollIsPendingReportsNoDisconnection()
        {
            var config = Config(FreePort());
            var runtimePort = FreePort();
            var client = runner.Start(config, () => false);
            client.UpdateAppContainerConfiguration(runtimePort, "");
            client.Start(true);
            new M2EEClient("http://127.0.0.1:" + config.ServerPort, client.Password).EnableDebugger("secret");
            var debugger = new DebuggerClient("http://127.0.0.1:" + runtimePort + "/debugger/", "secret", "tests");
            var disconnected = (DisconnectedType?)null;
            debugger.Disconnected += (type, exception) => disconnected = type;

            debugger.StartSession(new DebuggerBreakpoint[0]);
            debugger.StartReceivingEvents();
            // The first sleep leaves a poll outstanding when the events stop; the second gives it
            // time to return, and no disconnection may be reported.
            Thread.Sleep(500);
            debugger.StopReceivingEvents();
            Thread.Sleep(1000);
            Assert.Null(disconnected);
        }

        /// <summary>An empty reference set, which the runtime sends without a value.</summary>
        [Fact]
        public void AnEmptyReferenceSetShowsAsEmpty()
        {
            var value = DebuggerClient.ConvertValue("Tags", JObject.Parse("{\"type\": \"reference_set\"}"), true);
            Assert.Equal("(empty)", value.Value);
        }

        [Fact]
        public void ContinueBeforeAnyPausedMicroflowIsSelectedSendsNothing()
        {
            ModelerCoreFixture.Start();
            using (var host = new GuiHost(new Project()))
            {
                var control = new DebuggerControl();
                host.AddControl("DebuggerControl", control);
                // With nothing connected and no paused microflow chosen, Continue must neither
                // connect nor throw.
                control.Controls.OfType<ToolStrip>().Single().Items.OfType<ToolStripButton>().Single(b => b.Name == "btnContinue").PerformClick();
                Assert.False(control.IsConnected);
            }
        }
    }
}
