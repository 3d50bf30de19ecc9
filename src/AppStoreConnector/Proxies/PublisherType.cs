namespace Zenranix.Modeler.AppStoreConnector.Proxies
{
    /// <summary>Whether an app is published by a user or by a company; a publisher is its type and number together.</summary>
    public enum PublisherType
    {
        User,
        Company
    }
}
