namespace Zenranix.Modeler.WindowsShell.AppStoreService
{
    using System.ServiceModel;

    /// <summary>
    /// The App Store web service (endpoint configuration "AppStore" plus the environment). The
    /// platform user signs every call with the authentication element.
    /// </summary>
    [ServiceContract(Namespace = AppStoreServiceNamespace.Value, ConfigurationName = "AppStoreService.AppStoreServicePortType")]
    public interface AppStoreServicePortType
    {
        /// <summary>Null when there is no such app.</summary>
        [OperationContract(Action = AppStoreServiceNamespace.Value + "GetApp", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        AppData GetApp(authentication authentication, string appId);

        [OperationContract(Action = AppStoreServiceNamespace.Value + "GetVersions", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        VersionData[] GetVersions(authentication authentication, string appId);

        /// <summary>One page of the apps, newest first.</summary>
        [OperationContract(Action = AppStoreServiceNamespace.Value + "GetApps", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        AppPage GetApps(authentication authentication, PrivacyType privacy, int page, int pageSize);

        [OperationContract(Action = AppStoreServiceNamespace.Value + "GetDownloadLocation", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        DownloadLocation GetDownloadLocation(authentication authentication, string downloadId);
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

        public AppData GetApp(authentication authentication, string appId)
        {
            return Channel.GetApp(authentication, appId);
        }

        public VersionData[] GetVersions(authentication authentication, string appId)
        {
            return Channel.GetVersions(authentication, appId);
        }

        public AppPage GetApps(authentication authentication, PrivacyType privacy, int page, int pageSize)
        {
            return Channel.GetApps(authentication, privacy, page, pageSize);
        }

        public DownloadLocation GetDownloadLocation(authentication authentication, string downloadId)
        {
            return Channel.GetDownloadLocation(authentication, downloadId);
        }
    }
}
