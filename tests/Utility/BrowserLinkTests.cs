using System;
using System.Diagnostics;
using System.IO;
using Xunit;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Tests.Utility
{
    public class BrowserLinkTests
    {
        /// <summary>
        /// A help link (the Team Server FAQ of the import form) is handed to xdg-open with the program's version in its
        /// modeler= query; xdg-open hands it to the command that BROWSER names.
        /// </summary>
        [Fact]
        public void AHelpLinkReachesTheBrowserWithTheModelerVersion()
        {
            string folder = Path.Combine(Path.GetTempPath(), "browser-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string opened = Path.Combine(folder, "opened.txt");
            File.WriteAllText(Path.Combine(folder, "browser.sh"), "echo \"$1\" > " + opened + ".tmp && mv " + opened + ".tmp " + opened + "\n");
            string browser = Environment.GetEnvironmentVariable("BROWSER");
            Environment.SetEnvironmentVariable("BROWSER", "sh " + Path.Combine(folder, "browser.sh"));
            try
            {
                HelpUtil.OpenHelpPage("Team+Server+FAQ");

                var waited = Stopwatch.StartNew();
                while (!File.Exists(opened) && waited.Elapsed < TimeSpan.FromSeconds(20))
                    System.Threading.Thread.Sleep(100);
                Assert.Equal("https://docs.example/Team+Server+FAQ?modeler=5.6.2.2631", File.ReadAllText(opened).Trim());
            }
            finally
            {
                Environment.SetEnvironmentVariable("BROWSER", browser);
                Directory.Delete(folder, true);
            }
        }
    }
}
