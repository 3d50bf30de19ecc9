namespace Zenranix.Modeler.CloudPortalService
{
    using System;
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;
    using System.ServiceModel;

    [ServiceContractAttribute(Namespace = "http://www.mendixcloud.com/", ConfigurationName = "Zenranix.Modeler.CloudPortalService.ModelerIntegrationServicePortType")]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface ModelerIntegrationServicePortType
    {

        [OperationContractAttribute(Action = "http://www.mendixcloud.com/GetApps", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        GetAppsResponse GetApps(GetAppsRequest request);

        [OperationContractAttribute(Action = "http://www.mendixcloud.com/GetAppInfo", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        GetAppInfoResponse1 GetAppInfo(GetAppInfoRequest request);

        [OperationContractAttribute(Action = "http://www.mendixcloud.com/UploadMDAComplete", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        UploadMDACompleteResponse1 UploadMDAComplete(UploadMDACompleteRequest request);

        [OperationContractAttribute(Action = "http://www.mendixcloud.com/CreateMDA", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        CreateMDAResponse1 CreateMDA(CreateMDARequest request);

        [OperationContractAttribute(Action = "http://www.mendixcloud.com/CanBuildZenranixVersion", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        CanBuildZenranixVersionResponse1 CanBuildZenranixVersion(CanBuildZenranixVersionRequest request);

        [OperationContractAttribute(Action = "http://www.mendixcloud.com/BuildMDA", ReplyAction = "*")]
        [XmlSerializerFormatAttribute(SupportFaults = true)]
        BuildMDAResponse1 BuildMDA(BuildMDARequest request);
    }
}
