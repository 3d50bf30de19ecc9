namespace Zenranix.Modeler.MxIDService
{
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;
    using System.ServiceModel;
    using System.ComponentModel;

    [MessageContractAttribute(IsWrapped = false)]
    [DebuggerStepThrough]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    public class IsAuthorizedForRequest
    {
        [MessageHeaderAttribute(Namespace = "urn:mxid")]
        public authentication authentication;

        [MessageBodyMember(Namespace = "urn:mxid", Order = 0)]
        public IsAuthorizedFor IsAuthorizedFor;

        public IsAuthorizedForRequest()
        {
        }

        public IsAuthorizedForRequest(authentication authentication, IsAuthorizedFor IsAuthorizedFor)
        {
            this.authentication = authentication;
            this.IsAuthorizedFor = IsAuthorizedFor;
        }
    }

    [MessageContractAttribute(IsWrapped = false)]
    [DebuggerStepThrough]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    public class GetTellAFriendTextRequest
    {
        [MessageHeaderAttribute(Namespace = "urn:mxid")]
        public authentication authentication;

        [MessageBodyMember(Namespace = "urn:mxid", Order = 0)]
        public GetTellAFriendText GetTellAFriendText;

        public GetTellAFriendTextRequest()
        {
        }

        public GetTellAFriendTextRequest(authentication authentication, GetTellAFriendText GetTellAFriendText)
        {
            this.authentication = authentication;
            this.GetTellAFriendText = GetTellAFriendText;
        }
    }

    [MessageContractAttribute(IsWrapped = false)]
    [DebuggerStepThrough]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    public class GetTrialCloudLocationRequest
    {
        [MessageHeaderAttribute(Namespace = "urn:mxid")]
        public authentication authentication;

        [MessageBodyMember(Namespace = "urn:mxid", Order = 0)]
        public GetTrialCloudLocation GetTrialCloudLocation;

        public GetTrialCloudLocationRequest()
        {
        }

        public GetTrialCloudLocationRequest(authentication authentication, GetTrialCloudLocation GetTrialCloudLocation)
        {
            this.authentication = authentication;
            this.GetTrialCloudLocation = GetTrialCloudLocation;
        }
    }

    [MessageContractAttribute(IsWrapped = false)]
    [DebuggerStepThrough]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    public class IsAuthorizedForResponse1
    {
        [MessageBodyMember(Namespace = "urn:mxid", Order = 0)]
        public IsAuthorizedForResponse IsAuthorizedForResponse;

        public IsAuthorizedForResponse1()
        {
        }

        public IsAuthorizedForResponse1(IsAuthorizedForResponse IsAuthorizedForResponse)
        {
            this.IsAuthorizedForResponse = IsAuthorizedForResponse;
        }
    }

    [MessageContractAttribute(IsWrapped = false)]
    [DebuggerStepThrough]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    public class GetTellAFriendTextResponse1
    {
        [MessageBodyMember(Namespace = "urn:mxid", Order = 0)]
        public GetTellAFriendTextResponse GetTellAFriendTextResponse;

        public GetTellAFriendTextResponse1()
        {
        }

        public GetTellAFriendTextResponse1(GetTellAFriendTextResponse GetTellAFriendTextResponse)
        {
            this.GetTellAFriendTextResponse = GetTellAFriendTextResponse;
        }
    }

    [MessageContractAttribute(IsWrapped = false)]
    [DebuggerStepThrough]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    public class GetTrialCloudLocationResponse1
    {
        [MessageBodyMember(Namespace = "urn:mxid", Order = 0)]
        public GetTrialCloudLocationResponse GetTrialCloudLocationResponse;

        public GetTrialCloudLocationResponse1()
        {
        }

        public GetTrialCloudLocationResponse1(GetTrialCloudLocationResponse GetTrialCloudLocationResponse)
        {
            this.GetTrialCloudLocationResponse = GetTrialCloudLocationResponse;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface ModelerServicePortTypeChannel : ModelerServicePortType, IClientChannel
    {
    }

    [DebuggerStepThrough]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ModelerServicePortTypeClient : ClientBase<ModelerServicePortType>, ModelerServicePortType
    {

        public ModelerServicePortTypeClient()
        {
        }

        public ModelerServicePortTypeClient(string endpointConfigurationName) :
            base(endpointConfigurationName)
        {
        }

        public ModelerServicePortTypeClient(string endpointConfigurationName, string remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        public ModelerServicePortTypeClient(string endpointConfigurationName, EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        public ModelerServicePortTypeClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        IsAuthorizedForResponse1 ModelerServicePortType.IsAuthorizedFor(IsAuthorizedForRequest request)
        {
            return base.Channel.IsAuthorizedFor(request);
        }

        public IsAuthorizedForResponse IsAuthorizedFor(authentication authentication, IsAuthorizedFor IsAuthorizedFor1)
        {
            IsAuthorizedForRequest inValue = new IsAuthorizedForRequest();
            inValue.authentication = authentication;
            inValue.IsAuthorizedFor = IsAuthorizedFor1;
            IsAuthorizedForResponse1 retVal = ((ModelerServicePortType)(this)).IsAuthorizedFor(inValue);
            return retVal.IsAuthorizedForResponse;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetTellAFriendTextResponse1 ModelerServicePortType.GetTellAFriendText(GetTellAFriendTextRequest request)
        {
            return base.Channel.GetTellAFriendText(request);
        }

        public GetTellAFriendTextResponse GetTellAFriendText(authentication authentication, GetTellAFriendText GetTellAFriendText1)
        {
            GetTellAFriendTextRequest inValue = new GetTellAFriendTextRequest();
            inValue.authentication = authentication;
            inValue.GetTellAFriendText = GetTellAFriendText1;
            GetTellAFriendTextResponse1 retVal = ((ModelerServicePortType)(this)).GetTellAFriendText(inValue);
            return retVal.GetTellAFriendTextResponse;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetTrialCloudLocationResponse1 ModelerServicePortType.GetTrialCloudLocation(GetTrialCloudLocationRequest request)
        {
            return base.Channel.GetTrialCloudLocation(request);
        }

        public GetTrialCloudLocationResponse GetTrialCloudLocation(authentication authentication, GetTrialCloudLocation GetTrialCloudLocation1)
        {
            GetTrialCloudLocationRequest inValue = new GetTrialCloudLocationRequest();
            inValue.authentication = authentication;
            inValue.GetTrialCloudLocation = GetTrialCloudLocation1;
            GetTrialCloudLocationResponse1 retVal = ((ModelerServicePortType)(this)).GetTrialCloudLocation(inValue);
            return retVal.GetTrialCloudLocationResponse;
        }
    }

    [SerializableAttribute()]
    [DebuggerStepThrough()]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.18060")]
    [XmlTypeAttribute(AnonymousType = true, Namespace = "urn:mxid")]
    [DesignerCategoryAttribute("code")]
    public class GetTellAFriendTextResponse : object, System.ComponentModel.INotifyPropertyChanged
    {

        private string resultField;

        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public string Result
        {
            get
            {
                return this.resultField;
            }
            set
            {
                this.resultField = value;
                this.RaisePropertyChanged("Result");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [SerializableAttribute()]
    [DebuggerStepThrough()]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.18060")]
    [XmlTypeAttribute(AnonymousType = true, Namespace = "urn:mxid")]
    [DesignerCategoryAttribute("code")]
    public class GetTrialCloudLocation : object, System.ComponentModel.INotifyPropertyChanged
    {

        private string usernameField;

        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public string Username
        {
            get
            {
                return this.usernameField;
            }
            set
            {
                this.usernameField = value;
                this.RaisePropertyChanged("Username");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [SerializableAttribute()]
    [DebuggerStepThrough()]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.18060")]
    [XmlTypeAttribute(AnonymousType = true, Namespace = "urn:mxid")]
    [DesignerCategoryAttribute("code")]
    public class GetTrialCloudLocationResponse : object, System.ComponentModel.INotifyPropertyChanged
    {
        
        private string resultField;
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string Result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
                this.RaisePropertyChanged("Result");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
