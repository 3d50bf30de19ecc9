namespace Zenranix.Modeler.SprintrService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18060")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetProjectsV2ResponseProjectsProject_Image : object, System.ComponentModel.INotifyPropertyChanged {
        
        private GetProjectsV2ResponseProjectsProject_ImageImage imageField;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public GetProjectsV2ResponseProjectsProject_ImageImage Image {
            get {
                return this.imageField;
            }
            set {
                this.imageField = value;
                this.RaisePropertyChanged("Image");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18060")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetProjectsV2ResponseProjectsProject_ImageImage : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string base64thumbnailField;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string base64thumbnail {
            get {
                return this.base64thumbnailField;
            }
            set {
                this.base64thumbnailField = value;
                this.RaisePropertyChanged("base64thumbnail");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetProjectsV2Request {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://planner.example/modeler")]
        public authentication authentication;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://planner.example/modeler", Order=0)]
        public GetProjectsV2 GetProjectsV2;
        
        public GetProjectsV2Request() {
        }
        
        public GetProjectsV2Request(authentication authentication, GetProjectsV2 GetProjectsV2) {
            this.authentication = authentication;
            this.GetProjectsV2 = GetProjectsV2;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetProjectsV2Response {
        [System.Xml.Serialization.XmlArrayItemAttribute("Projects", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetProjectsV2Response", Namespace="http://planner.example/modeler", Order=0)]
        public GetProjectsV2ResponseProjects[] GetProjectsV2Response1;
        
        public GetProjectsV2Response() {
        }
        
        public GetProjectsV2Response(GetProjectsV2ResponseProjects[] GetProjectsV2Response1) {
            this.GetProjectsV2Response1 = GetProjectsV2Response1;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ModelerIntegrationPortTypeClient : System.ServiceModel.ClientBase<ModelerIntegrationPortType>, ModelerIntegrationPortType {
        
        public ModelerIntegrationPortTypeClient() {
        }
        
        public ModelerIntegrationPortTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ModelerIntegrationPortTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ModelerIntegrationPortTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ModelerIntegrationPortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetStoriesResponse ModelerIntegrationPortType.GetStories(GetStoriesRequest request) {
            return base.Channel.GetStories(request);
        }
        
        public GetStoriesResponseItems[] GetStories(authentication authentication, GetStories GetStories1) {
            GetStoriesRequest inValue = new GetStoriesRequest();
            inValue.authentication = authentication;
            inValue.GetStories = GetStories1;
            GetStoriesResponse retVal = ((ModelerIntegrationPortType)(this)).GetStories(inValue);
            return retVal.GetStoriesResponse1;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateNewProjectResponse1 ModelerIntegrationPortType.CreateNewProject(CreateNewProjectRequest request) {
            return base.Channel.CreateNewProject(request);
        }
        
        public CreateNewProjectResponse CreateNewProject(authentication authentication, CreateNewProject CreateNewProject1) {
            CreateNewProjectRequest inValue = new CreateNewProjectRequest();
            inValue.authentication = authentication;
            inValue.CreateNewProject = CreateNewProject1;
            CreateNewProjectResponse1 retVal = ((ModelerIntegrationPortType)(this)).CreateNewProject(inValue);
            return retVal.CreateNewProjectResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetRunningStoriesResponse ModelerIntegrationPortType.GetRunningStories(GetRunningStoriesRequest request) {
            return base.Channel.GetRunningStories(request);
        }
        
        public GetRunningStoriesResponseStories[] GetRunningStories(authentication authentication, GetRunningStories GetRunningStories1) {
            GetRunningStoriesRequest inValue = new GetRunningStoriesRequest();
            inValue.authentication = authentication;
            inValue.GetRunningStories = GetRunningStories1;
            GetRunningStoriesResponse retVal = ((ModelerIntegrationPortType)(this)).GetRunningStories(inValue);
            return retVal.GetRunningStoriesResponse1;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetStoryStatusResponse1 ModelerIntegrationPortType.SetStoryStatus(SetStoryStatusRequest request) {
            return base.Channel.SetStoryStatus(request);
        }
        
        public SetStoryStatusResponse SetStoryStatus(authentication authentication, SetStoryStatus SetStoryStatus1) {
            SetStoryStatusRequest inValue = new SetStoryStatusRequest();
            inValue.authentication = authentication;
            inValue.SetStoryStatus = SetStoryStatus1;
            SetStoryStatusResponse1 retVal = ((ModelerIntegrationPortType)(this)).SetStoryStatus(inValue);
            return retVal.SetStoryStatusResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetProjectsResponse ModelerIntegrationPortType.GetProjects(GetProjectsRequest request) {
            return base.Channel.GetProjects(request);
        }
        
        public GetProjectsResponseProjects[] GetProjects(authentication authentication, GetProjects GetProjects1) {
            GetProjectsRequest inValue = new GetProjectsRequest();
            inValue.authentication = authentication;
            inValue.GetProjects = GetProjects1;
            GetProjectsResponse retVal = ((ModelerIntegrationPortType)(this)).GetProjects(inValue);
            return retVal.GetProjectsResponse1;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetProjectsV2Response ModelerIntegrationPortType.GetProjectsV2(GetProjectsV2Request request) {
            return base.Channel.GetProjectsV2(request);
        }
        
        public GetProjectsV2ResponseProjects[] GetProjectsV2(authentication authentication, GetProjectsV2 GetProjectsV21) {
            GetProjectsV2Request inValue = new GetProjectsV2Request();
            inValue.authentication = authentication;
            inValue.GetProjectsV2 = GetProjectsV21;
            GetProjectsV2Response retVal = ((ModelerIntegrationPortType)(this)).GetProjectsV2(inValue);
            return retVal.GetProjectsV2Response1;
        }
    }
}
