/*
 * Writes two package files and a JSON description into the service's App Store folder, then
 * downloads both through one AppStoreDataManager signed in as the service's user; the free
 * package's text comes back unchanged, and the paid one gives only an error message.
 */
using System.IO;
using Xunit;
using Zenranix.Modeler.WindowsShell;
using Zenranix.Modeler.WindowsShell.AppStoreService;

namespace Zenranix.Modeler.Tests.OnlineServices
{
    // The App Store's data manager against the stand-in: a free package is downloaded to a
    // .mpk file for the importer; a paid one is refused with the program's message.
    public class AppStoreDownloadTests
    {
        private static readonly authentication User = new authentication { username = StandIn.UserName, password = StandIn.Password };

        [Fact]
        public void AFreePackageIsDownloadedAndAPaidOneMustBePurchased()
        {
            using (var service = new StandIn(true))
            {
                File.WriteAllText(Path.Combine(service.AppStoreFolder, "Charts.mpk"), "charts package");
                File.WriteAllText(Path.Combine(service.AppStoreFolder, "Excel.mpk"), "excel package");
                // Only Excel gets a description, and it sets Paid to true.
                File.WriteAllText(Path.Combine(service.AppStoreFolder, "Excel.json"), "{\"Name\": \"Excel exporter\", \"Paid\": true}");
                var manager = new AppStoreDataManager(User, "AppStoreP", 10);

                var free = manager.DownloadToFile("Charts", "Charts");
                // The error message is passed as the failure text, so a refused download shows
                // why.
                Assert.True(free.Successful, free.ErrorMessage);
                Assert.Equal("Charts.mpk", Path.GetFileName(free.Value));
                Assert.Equal("charts package", File.ReadAllText(free.Value));

                // The second argument is the name that the refusal message quotes.
                var paid = manager.DownloadToFile("Excel", "Excel exporter");
                Assert.Equal("'Excel exporter' has to be purchased in the App Store before it can be downloaded.", paid.ErrorMessage);
            }
        }
    }
}
