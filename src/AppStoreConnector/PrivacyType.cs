namespace Zenranix.Modeler.AppStoreConnector
{
    /// <summary>
    /// Which App Store is browsed (the public, the community or the enterprise store, shown in the
    /// banner) and which apps a listing shows (the privacy selector of the navigation bar).
    /// </summary>
    public enum PrivacyType
    {
        Public,
        Private,
        Enterprise,
        PublicAndPrivateApps,
        PublicApps,
        PrivateApps
    }
}
