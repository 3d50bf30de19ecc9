namespace Zenranix.Modeler.CloudPortalService {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class UploadMDACompleteResponse1 {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.mendixcloud.com/", Order=0)]
        public UploadMDACompleteResponse UploadMDACompleteResponse;
        
        public UploadMDACompleteResponse1() {
        }
        
        public UploadMDACompleteResponse1(UploadMDACompleteResponse UploadMDACompleteResponse) {
            this.UploadMDACompleteResponse = UploadMDACompleteResponse;
        }
    }
}
