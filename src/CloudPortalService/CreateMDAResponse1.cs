namespace Zenranix.Modeler.CloudPortalService {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class CreateMDAResponse1 {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.mendixcloud.com/", Order=0)]
        public CreateMDAResponse CreateMDAResponse;
        
        public CreateMDAResponse1() {
        }
        
        public CreateMDAResponse1(CreateMDAResponse CreateMDAResponse) {
            this.CreateMDAResponse = CreateMDAResponse;
        }
    }
}
