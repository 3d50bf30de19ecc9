/*
 * Shows the App Store banner and sets its title text from the privacy type chosen for the store.
 */
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
	public partial class AppStoreBannerControl : UserControl
	{
		public AppStoreBannerControl()
		{
			InitializeComponent();
		}

		public void ApplyPrivacyType(PrivacyType privacyType)
		{
			// Any value outside these three cases leaves the current title unchanged.
			switch (privacyType)
			{
				case PrivacyType.Public:
					appStoreTitle.Text = "App Store";
					break;
				case PrivacyType.Private:
					appStoreTitle.Text = "Zenranix Community App Store";
					break;
				case PrivacyType.Enterprise:
					appStoreTitle.Text = "Enterprise App Store";
					break;
			}
		}
	}
}
