namespace Zenranix.Modeler.SprintrService {

    /// <summary>The service credentials sent as the SOAP header of every call.</summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    public class authentication {
        /// <summary>
        /// Unqualified writes these elements without the service namespace. Order fixes their
        /// sequence in the header.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string username { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string password { get; set; }
    }

    /// <summary>
    /// IsWrapped=false makes the body member the top element of the SOAP body, with no wrapper
    /// around it. The credentials go in the header.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetStoriesRequest {
        /// <summary>
        /// The header element takes the service namespace, as the body members do.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://planner.example/modeler")]
        public authentication authentication;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://planner.example/modeler", Order=0)]
        public GetStories GetStories;

        /// <summary>
        /// The parameterless constructor lets the serializer create the message when it reads one.
        /// </summary>
        public GetStoriesRequest() {
        }

        public GetStoriesRequest(authentication authentication, GetStories GetStories) {
            this.authentication = authentication;
            this.GetStories = GetStories;
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    public class GetStories {
        /// <summary>
        /// The credentials are sent in the body too, besides the header, in the order Username,
        /// Password, ProjectID.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string Username { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string Password { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string ProjectID { get; set; }
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetStoriesResponse {
        /// <summary>
        /// Each array entry is an element named Items. IsNullable=false means null entries are left
        /// out instead of written as nil.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Items", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetStoriesResponse", Namespace="http://planner.example/modeler", Order=0)]
        public GetStoriesResponseItems[] GetStoriesResponse1;

        public GetStoriesResponse() {
        }

        public GetStoriesResponse(GetStoriesResponseItems[] GetStoriesResponse1) {
            this.GetStoriesResponse1 = GetStoriesResponse1;
        }
    }

    /// <summary>The first item is the sprint; the others are its stories, each after its parent.</summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    public class GetStoriesResponseItems {
        /// <summary>
        /// Story numbers are longs here and in Parent and SetStoryStatus.StoryNr, so an int
        /// narrowing would lose values.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public long Nr { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string Title { get; set; }

        /// <summary>
        /// An element name on an array flattens it: each entry is a repeated SprintPlanning element
        /// with no wrapper. Parent and Feedback work the same way.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("SprintPlanning", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public GetStoriesResponseItemsSprintPlanning[] SprintPlanning { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Parent", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public GetStoriesResponseItemsParent[] Parent { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public GetStoriesResponseItemsStoryType StoryType { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public string Details { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
        public GetStoriesResponseItemsStoryPoints StoryPoints { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=7)]
        public GetStoriesResponseItemsState State { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Feedback", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=8)]
        public GetStoriesResponseItemsFeedback[] Feedback { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    public class GetStoriesResponseItemsSprintPlanning {
        /// <summary>
        /// Not nullable, so a missing EndDate element leaves DateTime.MinValue.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public System.DateTime EndDate { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    public class GetStoriesResponseItemsParent {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public long Nr { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    public class GetStoriesResponseItemsFeedback {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string FormName { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string FormGuid { get; set; }
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class CreateNewProjectRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://planner.example/modeler")]
        public authentication authentication;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://planner.example/modeler", Order=0)]
        public CreateNewProject CreateNewProject;

        public CreateNewProjectRequest() {
        }

        public CreateNewProjectRequest(authentication authentication, CreateNewProject CreateNewProject) {
            this.authentication = authentication;
            this.CreateNewProject = CreateNewProject;
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    public class CreateNewProject {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string Username { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string Password { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public string Summary { get; set; }
    }

    /// <summary>
    /// The suffix exists because CreateNewProjectResponse already names the body type below.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class CreateNewProjectResponse1 {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://planner.example/modeler", Order=0)]
        public CreateNewProjectResponse CreateNewProjectResponse;

        public CreateNewProjectResponse1() {
        }

        public CreateNewProjectResponse1(CreateNewProjectResponse CreateNewProjectResponse) {
            this.CreateNewProjectResponse = CreateNewProjectResponse;
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    public class CreateNewProjectResponse {
        /// <summary>
        /// The created project comes back inside a Project element, not as the body itself.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public CreateNewProjectResponseProject Project { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    public class CreateNewProjectResponseProject {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string ProjectID { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string Summary { get; set; }

        /// <summary>
        /// An absent TeamServerEnabled element reads as false.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public bool TeamServerEnabled { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public string SVNLocation { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public CreateNewProjectResponseProjectImage Image { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    public class CreateNewProjectResponseProjectImage {
        /// <summary>
        /// The thumbnail sits two levels down: Image inside Image, then base64thumbnail.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public CreateNewProjectResponseProjectImageImage Image { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    public class CreateNewProjectResponseProjectImageImage {
        /// <summary>
        /// The thumbnail arrives as base64 text and has to be decoded into bytes before it can be
        /// used as an image.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string base64thumbnail { get; set; }
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetRunningStoriesRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://planner.example/modeler")]
        public authentication authentication;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://planner.example/modeler", Order=0)]
        public GetRunningStories GetRunningStories;

        public GetRunningStoriesRequest() {
        }

        /// <summary>
        /// Same shape as GetStoriesRequest: the service credentials in the header, and the call in
        /// the body.
        /// </summary>
        public GetRunningStoriesRequest(authentication authentication, GetRunningStories GetRunningStories) {
            this.authentication = authentication;
            this.GetRunningStories = GetRunningStories;
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    public class GetRunningStories {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string Username { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string Password { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string ProjectID { get; set; }
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetRunningStoriesResponse {
        /// <summary>
        /// Entries arrive as elements named Stories, and null entries are left out.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Stories", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetRunningStoriesResponse", Namespace="http://planner.example/modeler", Order=0)]
        public GetRunningStoriesResponseStories[] GetRunningStoriesResponse1;

        public GetRunningStoriesResponse() {
        }

        public GetRunningStoriesResponse(GetRunningStoriesResponseStories[] GetRunningStoriesResponse1) {
            this.GetRunningStoriesResponse1 = GetRunningStoriesResponse1;
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    public class GetRunningStoriesResponseStories {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public long Nr { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string Title { get; set; }
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class SetStoryStatusRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://planner.example/modeler")]
        public authentication authentication;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://planner.example/modeler", Order=0)]
        public SetStoryStatus SetStoryStatus;

        public SetStoryStatusRequest() {
        }

        public SetStoryStatusRequest(authentication authentication, SetStoryStatus SetStoryStatus) {
            this.authentication = authentication;
            this.SetStoryStatus = SetStoryStatus;
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    public class SetStoryStatus {
        /// <summary>
        /// Unlike the other calls, the credentials come last here. Order has to follow this
        /// sequence, or the elements are read out of place.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string ProjectID { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public long StoryNr { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public SetStoryStatusStatus Status { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public string Username { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public string Password { get; set; }
    }

    /// <summary>
    /// Suffixed for the same name clash as CreateNewProjectResponse1.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class SetStoryStatusResponse1 {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://planner.example/modeler", Order=0)]
        public SetStoryStatusResponse SetStoryStatusResponse;

        public SetStoryStatusResponse1() {
        }

        public SetStoryStatusResponse1(SetStoryStatusResponse SetStoryStatusResponse) {
            this.SetStoryStatusResponse = SetStoryStatusResponse;
        }
    }

    /// <summary>
    /// An empty body, so a completed call carries no result to read.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    public class SetStoryStatusResponse {
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetProjectsRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://planner.example/modeler")]
        public authentication authentication;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://planner.example/modeler", Order=0)]
        public GetProjects GetProjects;

        public GetProjectsRequest() {
        }

        public GetProjectsRequest(authentication authentication, GetProjects GetProjects) {
            this.authentication = authentication;
            this.GetProjects = GetProjects;
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    public class GetProjects {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string Username { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string Password { get; set; }
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetProjectsResponse {
        /// <summary>
        /// Entries arrive as elements named Projects, and null entries are left out.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Projects", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetProjectsResponse", Namespace="http://planner.example/modeler", Order=0)]
        public GetProjectsResponseProjects[] GetProjectsResponse1;

        public GetProjectsResponse() {
        }

        public GetProjectsResponse(GetProjectsResponseProjects[] GetProjectsResponse1) {
            this.GetProjectsResponse1 = GetProjectsResponse1;
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    public class GetProjectsResponseProjects {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string ProjectID { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string Summary { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public bool TeamServerEnabled { get; set; }

        /// <summary>
        /// In the first version the repository location comes as TeamServerLocation.
        /// GetProjectsV2ResponseProjects names it SVNLocation.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public string TeamServerLocation { get; set; }

        /// <summary>
        /// The image nests as Project_Image, then Image, then base64thumbnail, and each level may
        /// be absent.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public GetProjectsResponseProjectsProject_Image Project_Image { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    public class GetProjectsResponseProjectsProject_Image {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public GetProjectsResponseProjectsProject_ImageImage Image { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    public class GetProjectsResponseProjectsProject_ImageImage {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string base64thumbnail { get; set; }
    }

    /// <summary>
    /// Same body fields as GetProjects. The project entries differ in
    /// GetProjectsV2ResponseProjects.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    public class GetProjectsV2 {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string Username { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string Password { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    public class GetProjectsV2ResponseProjects {
        /// <summary>
        /// With no name in the attribute, each property name is the element name. Renaming one,
        /// underscore included, stops it from being read.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string AppId { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string ProjectSummary { get; set; }

        /// <summary>
        /// The leading underscore is part of the element name.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public bool _TeamServerProject { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public string SVNLocation { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public GetProjectsV2ResponseProjectsProject_Image Project_Image { get; set; }

        /// <summary>
        /// The last element, so it has to stay at Order 6 after Project_Image.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
        public bool UseAltSvnLocation { get; set; }
    }
}
