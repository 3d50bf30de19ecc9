namespace Zenranix.Modeler.SprintrService {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18060")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    public enum GetStoriesResponseItemsState {
        
        /// <remarks/>
        Open,
        
        /// <remarks/>
        Started,
        
        /// <remarks/>
        Done,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18060")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    public enum GetStoriesResponseItemsStoryPoints {
        
        /// <remarks/>
        _1,
        
        /// <remarks/>
        _2,
        
        /// <remarks/>
        _3,
        
        /// <remarks/>
        _5,
        
        /// <remarks/>
        _8,
        
        /// <remarks/>
        _13,
        
        /// <remarks/>
        _20,
        
        /// <remarks/>
        _40,
        
        /// <remarks/>
        _100,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18060")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    public enum GetStoriesResponseItemsStoryType {
        
        /// <remarks/>
        Feature,
        
        /// <remarks/>
        Bug,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18060")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://planner.example/modeler")]
    public enum SetStoryStatusStatus {
        
        /// <remarks/>
        Open,
        
        /// <remarks/>
        Started,
        
        /// <remarks/>
        Done,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://planner.example/modeler", ConfigurationName="Zenranix.Modeler.SprintrService.ModelerIntegrationPortType")]
    public interface ModelerIntegrationPortType {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://planner.example/modelerGetStories", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetStoriesResponse GetStories(GetStoriesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://planner.example/modelerCreateNewProject", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CreateNewProjectResponse1 CreateNewProject(CreateNewProjectRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://planner.example/modelerGetRunningStories", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetRunningStoriesResponse GetRunningStories(GetRunningStoriesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://planner.example/modelerSetStoryStatus", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetStoryStatusResponse1 SetStoryStatus(SetStoryStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://planner.example/modelerGetProjects", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetProjectsResponse GetProjects(GetProjectsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://planner.example/modelerGetProjectsV2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetProjectsV2Response GetProjectsV2(GetProjectsV2Request request);
    }
}
