namespace Zenranix.Modeler.WindowsShell
{
    public static class PrivacyTypeExtensions
    {
        /// <summary>
        /// The selection of the App Store tab's privacy selector that shows the apps of this
        /// privacy; Unspecified and All show the public and private apps.
        /// </summary>
        public static AppStoreConnector.PrivacyType ToAppStorePrivacyType(this PrivacyType privacyType)
        {
            switch (privacyType)
            {
                case PrivacyType.Public:
                    return AppStoreConnector.PrivacyType.PublicApps;
                case PrivacyType.Private:
                    return AppStoreConnector.PrivacyType.PrivateApps;
                default:
                    return AppStoreConnector.PrivacyType.PublicAndPrivateApps;
            }
        }
    }
}
