namespace Zenranix.Modeler.CloudPortalService {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class UploadMDACompleteRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.mendixcloud.com/")]
        public authentication authentication;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.mendixcloud.com/", Order=0)]
        public UploadMDAComplete UploadMDAComplete;
        
        public UploadMDACompleteRequest() {
        }
        
        public UploadMDACompleteRequest(authentication authentication, UploadMDAComplete UploadMDAComplete) {
            this.authentication = authentication;
            this.UploadMDAComplete = UploadMDAComplete;
        }
    }
}
