namespace Zenranix.Modeler.AppStoreConnector
{
    /// <summary>How an AppStoreDataManager reaches the App Store.</summary>
    public enum AppStoreDataManagerType
    {
        /// <summary>Every request is a call of the App Store web service.</summary>
        DirectCall
    }
}
