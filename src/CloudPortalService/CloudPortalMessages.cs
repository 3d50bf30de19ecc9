/*
 * Describes the SOAP messages of a service in one XML namespace, together with a WCF client for
 * it. Each operation pairs a request message with a response message. The request carries an
 * authentication object as a SOAP header plus one body element, and the response's single body
 * member holds the answer. The client's public methods build the request from those two arguments,
 * send it through their explicit interface implementation to the WCF channel, and hand back the
 * inner answer. Element names default to member names and their order is fixed by the attributes,
 * so renaming or reordering members changes the XML that is sent.
 */
namespace Zenranix.Modeler.CloudPortalService {

    /// <summary>The service credentials sent as the SOAP header of every call.</summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.mendixcloud.com/")]
    public class authentication {
        /// <summary>
        /// Order sets each element's position, username before password. Unqualified form writes
        /// the child elements without the namespace, and changing either setting changes the XML
        /// the service receives.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string username { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string password { get; set; }
    }

    /// <summary>
    /// Because the message is unwrapped, the GetApps member is written straight into the SOAP body
    /// instead of inside an extra element named after the operation. The authentication field goes
    /// into the SOAP header.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetAppsRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.mendixcloud.com/")]
        public authentication authentication;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.mendixcloud.com/", Order=0)]
        public GetApps GetApps;

        /// <summary>
        /// The empty constructor sits beside the one that fills the message; the client uses the
        /// second, passing the header and body it was given.
        /// </summary>
        public GetAppsRequest() {
        }

        public GetAppsRequest(authentication authentication, GetApps GetApps) {
            this.authentication = authentication;
            this.GetApps = GetApps;
        }
    }

    /// <summary>
    /// As an anonymous type, its XML shape is given inline under the element that holds it rather
    /// than as a named type. Its UserName and Password are body elements, filled independently of
    /// the header's credentials.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.mendixcloud.com/")]
    public class GetApps {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string UserName { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string Password { get; set; }
    }

    /// <summary>
    /// The result member is named GetAppsResponse1 because C# forbids a member that has its
    /// enclosing class's name.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetAppsResponse {
        /// <summary>
        /// The Name setting still writes the member as the GetAppsResponse element. Each array item
        /// is an Apps element, and IsNullable=false leaves null entries out instead of writing them
        /// as nil.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Apps", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetAppsResponse", Namespace="http://www.mendixcloud.com/", Order=0)]
        public GetAppsResponseApps[] GetAppsResponse1;

        public GetAppsResponse() {
        }

        public GetAppsResponse(GetAppsResponseApps[] GetAppsResponse1) {
            this.GetAppsResponse1 = GetAppsResponse1;
        }
    }

    /// <summary>
    /// One app in the answer. The licensee's company name sits two levels down, under Licensee and
    /// then Company, and a missing element at either level leaves that property null.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.mendixcloud.com/")]
    public class GetAppsResponseApps {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string ID { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public GetAppsResponseAppsLicensee Licensee { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.mendixcloud.com/")]
    public class GetAppsResponseAppsLicensee {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public GetAppsResponseAppsLicenseeCompany Company { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.mendixcloud.com/")]
    public class GetAppsResponseAppsLicenseeCompany {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string Name { get; set; }
    }

    /// <summary>
    /// Body of the GetAppInfo call: the credentials again, then the ApplicationID of the app asked
    /// about, in that order.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.mendixcloud.com/")]
    public class GetAppInfo {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string UserName { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string Password { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string ApplicationID { get; set; }
    }

    /// <summary>
    /// Inner answer of GetAppInfo; the client's GetAppInfo returns this object, and AppInfo comes
    /// from its only element.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.mendixcloud.com/")]
    public class GetAppInfoResponse {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public GetAppInfoResponseAppInfo AppInfo { get; set; }
    }

    /// <summary>
    /// Same header-plus-body shape as GetAppsRequest, for the CanBuildZenranixVersion operation.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class CanBuildZenranixVersionRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.mendixcloud.com/")]
        public authentication authentication;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.mendixcloud.com/", Order=0)]
        public CanBuildZenranixVersion CanBuildZenranixVersion;

        public CanBuildZenranixVersionRequest() {
        }

        public CanBuildZenranixVersionRequest(authentication authentication, CanBuildZenranixVersion CanBuildZenranixVersion) {
            this.authentication = authentication;
            this.CanBuildZenranixVersion = CanBuildZenranixVersion;
        }
    }

    /// <summary>
    /// The outer message takes the "1" suffix because CanBuildZenranixVersionResponse is already
    /// the inner type's name, which its single member also uses.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class CanBuildZenranixVersionResponse1 {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.mendixcloud.com/", Order=0)]
        public CanBuildZenranixVersionResponse CanBuildZenranixVersionResponse;

        public CanBuildZenranixVersionResponse1() {
        }

        public CanBuildZenranixVersionResponse1(CanBuildZenranixVersionResponse CanBuildZenranixVersionResponse) {
            this.CanBuildZenranixVersionResponse = CanBuildZenranixVersionResponse;
        }
    }

    /// <summary>
    /// Result is a single boolean element, which the client hands back inside this object
    /// unchanged.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.mendixcloud.com/")]
    public class CanBuildZenranixVersionResponse {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public bool Result { get; set; }
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class BuildMDARequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.mendixcloud.com/")]
        public authentication authentication;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.mendixcloud.com/", Order=0)]
        public BuildMDA BuildMDA;

        public BuildMDARequest() {
        }

        public BuildMDARequest(authentication authentication, BuildMDA BuildMDA) {
            this.authentication = authentication;
            this.BuildMDA = BuildMDA;
        }
    }

    /// <summary>
    /// The body carries the credentials and the application id, then the branch and revision to
    /// build, then three tag numbers and a tag message. Order runs from 0 to 8 and fixes the
    /// element sequence.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.mendixcloud.com/")]
    public class BuildMDA {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string UserName { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string Password { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string ApplicationID { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public string Branch { get; set; }

        /// <summary>
        /// Revision is a 64-bit value, matching the long revision that the callers' build requests
        /// use.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public long Revision { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public int TagMajor { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
        public int TagMinor { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=7)]
        public int TagPatch { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=8)]
        public string TagMessage { get; set; }
    }

    /// <summary>
    /// Response wrapper for BuildMDA; the suffix comes from the same name clash as in
    /// CanBuildZenranixVersionResponse1.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class BuildMDAResponse1 {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.mendixcloud.com/", Order=0)]
        public BuildMDAResponse BuildMDAResponse;

        public BuildMDAResponse1() {
        }

        public BuildMDAResponse1(BuildMDAResponse BuildMDAResponse) {
            this.BuildMDAResponse = BuildMDAResponse;
        }
    }

    /// <summary>
    /// Result is read as a 64-bit number; the client's BuildMDA returns this object, not the bare
    /// number.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.mendixcloud.com/")]
    public class BuildMDAResponse {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public long Result { get; set; }
    }

    /// <summary>
    /// ClientBase reads the binding and address from the application configuration's endpoint entry
    /// with the given name and provides Channel, which the explicit members call. Nothing here
    /// catches exceptions, so channel faults and communication errors reach the caller.
    /// </summary>
    public class ModelerIntegrationServicePortTypeClient : System.ServiceModel.ClientBase<ModelerIntegrationServicePortType>, ModelerIntegrationServicePortType {

        public ModelerIntegrationServicePortTypeClient(string endpointConfigurationName) :
                base(endpointConfigurationName) {
        }

        /// <summary>
        /// Explicit interface members can be called only through the interface type; each one
        /// forwards the whole request message to the channel unchanged.
        /// </summary>
        GetAppsResponse ModelerIntegrationServicePortType.GetApps(GetAppsRequest request) {
            return base.Channel.GetApps(request);
        }

        /// <summary>
        /// Wraps the header and body into a GetAppsRequest, reaches the explicit member by casting
        /// this to the interface, and returns only the array of apps.
        /// </summary>
        public GetAppsResponseApps[] GetApps(authentication authentication, GetApps GetApps1) {
            GetAppsRequest inValue = new GetAppsRequest(authentication, GetApps1);
            GetAppsResponse retVal = ((ModelerIntegrationServicePortType)(this)).GetApps(inValue);
            return retVal.GetAppsResponse1;
        }

        GetAppInfoResponse1 ModelerIntegrationServicePortType.GetAppInfo(GetAppInfoRequest request) {
            return base.Channel.GetAppInfo(request);
        }

        /// <summary>
        /// GetAppInfo follows the same pattern, so the caller gets the inner GetAppInfoResponse
        /// rather than the outer message.
        /// </summary>
        public GetAppInfoResponse GetAppInfo(authentication authentication, GetAppInfo GetAppInfo1) {
            GetAppInfoRequest inValue = new GetAppInfoRequest(authentication, GetAppInfo1);
            GetAppInfoResponse1 retVal = ((ModelerIntegrationServicePortType)(this)).GetAppInfo(inValue);
            return retVal.GetAppInfoResponse;
        }

        UploadMDACompleteResponse1 ModelerIntegrationServicePortType.UploadMDAComplete(UploadMDACompleteRequest request) {
            return base.Channel.UploadMDAComplete(request);
        }

        /// <summary>
        /// UploadMDAComplete goes through the same wrap, call and unwrap steps.
        /// </summary>
        public UploadMDACompleteResponse UploadMDAComplete(authentication authentication, UploadMDAComplete UploadMDAComplete1) {
            UploadMDACompleteRequest inValue = new UploadMDACompleteRequest(authentication, UploadMDAComplete1);
            UploadMDACompleteResponse1 retVal = ((ModelerIntegrationServicePortType)(this)).UploadMDAComplete(inValue);
            return retVal.UploadMDACompleteResponse;
        }

        CreateMDAResponse1 ModelerIntegrationServicePortType.CreateMDA(CreateMDARequest request) {
            return base.Channel.CreateMDA(request);
        }

        /// <summary>
        /// CreateMDA does the same, returning the inner response.
        /// </summary>
        public CreateMDAResponse CreateMDA(authentication authentication, CreateMDA CreateMDA1) {
            CreateMDARequest inValue = new CreateMDARequest(authentication, CreateMDA1);
            CreateMDAResponse1 retVal = ((ModelerIntegrationServicePortType)(this)).CreateMDA(inValue);
            return retVal.CreateMDAResponse;
        }

        CanBuildZenranixVersionResponse1 ModelerIntegrationServicePortType.CanBuildZenranixVersion(CanBuildZenranixVersionRequest request) {
            return base.Channel.CanBuildZenranixVersion(request);
        }

        /// <summary>
        /// Returns the inner CanBuildZenranixVersionResponse, from which the caller reads Result.
        /// </summary>
        public CanBuildZenranixVersionResponse CanBuildZenranixVersion(authentication authentication, CanBuildZenranixVersion CanBuildZenranixVersion1) {
            CanBuildZenranixVersionRequest inValue = new CanBuildZenranixVersionRequest(authentication, CanBuildZenranixVersion1);
            CanBuildZenranixVersionResponse1 retVal = ((ModelerIntegrationServicePortType)(this)).CanBuildZenranixVersion(inValue);
            return retVal.CanBuildZenranixVersionResponse;
        }

        BuildMDAResponse1 ModelerIntegrationServicePortType.BuildMDA(BuildMDARequest request) {
            return base.Channel.BuildMDA(request);
        }

        /// <summary>
        /// Returns the inner BuildMDAResponse, whose Result holds the number the service answered.
        /// </summary>
        public BuildMDAResponse BuildMDA(authentication authentication, BuildMDA BuildMDA1) {
            BuildMDARequest inValue = new BuildMDARequest(authentication, BuildMDA1);
            BuildMDAResponse1 retVal = ((ModelerIntegrationServicePortType)(this)).BuildMDA(inValue);
            return retVal.BuildMDAResponse;
        }
    }
}
