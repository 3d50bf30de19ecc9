using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Zenranix.Modeler.Tests.OnlineServices
{
    /// <summary>
    /// A planning service that refuses every call with fault code 401 (the user has no account), as
    /// the .NET client reads that fault. Mono's WCF cannot read a fault code that is not an XML name
    /// off the wire (it reports a CommunicationException), so the tests' App.config gives this
    /// behaviour to the endpoint of environment T.
    /// </summary>
    public class RefusedWith401 : BehaviorExtensionElement, IEndpointBehavior, IClientMessageInspector
    {
        public override Type BehaviorType
        {
            get { return typeof(RefusedWith401); }
        }

        protected override object CreateBehavior()
        {
            return new RefusedWith401();
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.MessageInspectors.Add(this);
        }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            throw new FaultException(new FaultReason("The user has no access to the planning service."), new FaultCode("401"));
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
