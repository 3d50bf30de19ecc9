using System;
using System.Diagnostics;
using System.IO;

namespace Zenranix.Modeler.Tests.M2EE
{
    /// <summary>
    /// The runtime stand-in (stubs/RuntimeServer) built once with the JDK into a runtime folder of its own.
    /// </summary>
    public class RuntimeStandIn : IDisposable
    {
        public RuntimeStandIn()
        {
            // Built once per test class and shared by its tests through the class fixture.
            Dir = Path.Combine(Path.GetTempPath(), "m2ee-runtime-" + Guid.NewGuid().ToString("N"));
            var repo = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries until stubs/RuntimeServer is found; TrimEnd makes
            // GetDirectoryName go up a level instead of only dropping a trailing slash.
            while (!Directory.Exists(Path.Combine(repo, "stubs", "RuntimeServer")))
                repo = Path.GetDirectoryName(repo.TrimEnd('/'));
            var build = Path.Combine(repo, "stubs", "RuntimeServer", "build");
            using (var process = Process.Start(new ProcessStartInfo("bash", "\"" + build + "\" \"" + Dir + "\"") { UseShellExecute = false }))
            {
                process.WaitForExit();
                // A failed build fails the fixture, so no test runs without a runtime.
                if (process.ExitCode != 0)
                    throw new InvalidOperationException("Building the runtime stand-in failed.");
            }
        }

        public string Dir { get; private set; }

        public void Dispose()
        {
            Directory.Delete(Dir, true);
        }
    }
}
