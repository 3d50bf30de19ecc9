namespace Zenranix.Modeler.WindowsShell.AppStoreService
{
    using System.ServiceModel;
    using Zenranix.Modeler.AppStoreConnector.Proxies;

    /// <summary>
    /// The App Store web service (endpoint configuration "AppStore" plus the environment). The
    /// platform user signs every call with the authentication element.
    /// </summary>
    [ServiceContract(Namespace = AppStoreServiceNamespace.Value, ConfigurationName = "Zenranix.Modeler.WindowsShell.AppStoreService.AppStoreServicePortType")]
    public interface AppStoreServicePortType
    {
        [OperationContract(Action = AppStoreServiceNamespace.Value + "GetVersions", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        VersionData[] GetVersions(authentication authentication, string appId);

        [OperationContract(Action = AppStoreServiceNamespace.Value + "GetDownloadLocation", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        DownloadLocation GetDownloadLocation(authentication authentication, string downloadId);

        /// <summary>The app (or the app of the version) with everything the App Store shows of it; null when there is no such app.</summary>
        [OperationContract(Action = AppStoreServiceNamespace.Value + "GetAppDetails", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        MxApp GetAppDetails(authentication authentication, string appId);

        /// <summary>
        /// One page of the apps of the given privacy, newest first, narrowed to those whose name or
        /// description contains searchText, that are in the subcategory, have the tag or are of the
        /// publisher; an empty text or tag and a number 0 narrow nothing.
        /// </summary>
        [OperationContract(Action = AppStoreServiceNamespace.Value + "FindApps", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        AppPage FindApps(authentication authentication, AppStoreConnector.PrivacyType privacy, string searchText, long subcategoryNumber, string tag, PublisherType publisherType, long publisherNumber, int page, int pageSize);

        /// <summary>The user's review of the app; null when the user has not reviewed it.</summary>
        [OperationContract(Action = AppStoreServiceNamespace.Value + "GetReview", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        MxReview GetReview(authentication authentication, string appId, string userName);

        /// <summary>Gives or replaces the user's review of the app.</summary>
        [OperationContract(Action = AppStoreServiceNamespace.Value + "SubmitReview", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        void SubmitReview(authentication authentication, string appId, int rating, string text, string userName, string password);

        /// <summary>Sends the user's request for information to the publisher of a trial app.</summary>
        [OperationContract(Action = AppStoreServiceNamespace.Value + "RequestInformation", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        void RequestInformation(authentication authentication, string appId, string subject, string message, string userName, string password);

        /// <summary>The version id of the Zenranix SSO module version made for the given Modeler version.</summary>
        [OperationContract(Action = AppStoreServiceNamespace.Value + "GetZenranixSSOModuleVersionID", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        string GetZenranixSSOModuleVersionID(authentication authentication, string modelerVersion);
    }

    public static class AppStoreServiceNamespace
    {
        public const string Value = "http://appstore.example/modeler";
    }

    public class AppStoreServicePortTypeClient : ClientBase<AppStoreServicePortType>, AppStoreServicePortType
    {
        public AppStoreServicePortTypeClient(string endpointConfigurationName) :
            base(endpointConfigurationName)
        {
        }

        public AppStoreServicePortTypeClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
        }

        public VersionData[] GetVersions(authentication authentication, string appId)
        {
            return Channel.GetVersions(authentication, appId);
        }

        public DownloadLocation GetDownloadLocation(authentication authentication, string downloadId)
        {
            return Channel.GetDownloadLocation(authentication, downloadId);
        }

        public MxApp GetAppDetails(authentication authentication, string appId)
        {
            return Channel.GetAppDetails(authentication, appId);
        }

        public AppPage FindApps(authentication authentication, AppStoreConnector.PrivacyType privacy, string searchText, long subcategoryNumber, string tag, PublisherType publisherType, long publisherNumber, int page, int pageSize)
        {
            return Channel.FindApps(authentication, privacy, searchText, subcategoryNumber, tag, publisherType, publisherNumber, page, pageSize);
        }

        public MxReview GetReview(authentication authentication, string appId, string userName)
        {
            return Channel.GetReview(authentication, appId, userName);
        }

        public void SubmitReview(authentication authentication, string appId, int rating, string text, string userName, string password)
        {
            Channel.SubmitReview(authentication, appId, rating, text, userName, password);
        }

        public void RequestInformation(authentication authentication, string appId, string subject, string message, string userName, string password)
        {
            Channel.RequestInformation(authentication, appId, subject, message, userName, password);
        }

        public string GetZenranixSSOModuleVersionID(authentication authentication, string modelerVersion)
        {
            return Channel.GetZenranixSSOModuleVersionID(authentication, modelerVersion);
        }
    }
}
