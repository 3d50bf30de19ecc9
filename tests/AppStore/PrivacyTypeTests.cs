using System.Linq;
using Xunit;
using Zenranix.Modeler.WindowsShell;
using ConnectorPrivacyType = Zenranix.Modeler.AppStoreConnector.PrivacyType;

namespace Zenranix.Modeler.Tests.AppStore
{
    // The shell opens the App Store tab with its privacy; the tab's privacy selector only offers
    // the three listing choices, so every shell privacy must become one of them.
    public class PrivacyTypeTests
    {
        [Fact]
        public void EveryShellPrivacyIsAChoiceOfTheTabsSelector()
        {
            var choices = new[] { ConnectorPrivacyType.PublicAndPrivateApps, ConnectorPrivacyType.PublicApps, ConnectorPrivacyType.PrivateApps };

            Assert.All(System.Enum.GetValues(typeof(PrivacyType)).Cast<PrivacyType>(), p => Assert.Contains(p.ToAppStorePrivacyType(), choices));
            Assert.Equal(ConnectorPrivacyType.PublicApps, PrivacyType.Public.ToAppStorePrivacyType());
            Assert.Equal(ConnectorPrivacyType.PublicAndPrivateApps, PrivacyType.All.ToAppStorePrivacyType());
        }
    }
}
