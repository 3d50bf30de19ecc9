namespace Zenranix.Modeler.AppStoreConnector.Proxies
{
    /// <summary>How an App Store app is paid for. Trial apps are not downloaded; their publisher is asked for information.</summary>
    public enum PricingType
    {
        Free,
        Paid,
        Trial
    }
}
