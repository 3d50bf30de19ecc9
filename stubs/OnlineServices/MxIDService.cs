// Stand-in for the platform sign-in service (MxID, contract MxIDService.ModelerServicePortType,
// namespace urn:mxid): IsAuthorizedFor answers true for the configured users only.
using System.Net;
using System.Xml.Linq;

namespace OnlineServices
{
    public class MxIDService
    {
        private readonly Settings settings;

        public MxIDService(Settings settings)
        {
            this.settings = settings;
        }

        public void Handle(HttpListenerContext context)
        {
            var request = new SoapRequest(context.Request);
            switch (request.Body.Name.LocalName)
            {
                case "IsAuthorizedFor":
                    var authorized = settings.IsUser(request.Get("Username"), request.Get("Password"));
                    Soap.Answer(context.Response, new XElement("IsAuthorizedForResponse",
                        new XElement("Result", authorized ? "true" : "false")));
                    break;
                default:
                    Soap.Fault(context.Response, "s:Client", "Unknown operation " + request.Body.Name.LocalName);
                    break;
            }
        }
    }
}
