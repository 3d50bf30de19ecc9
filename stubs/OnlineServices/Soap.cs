// Stand-in for the online services: reading SOAP 1.1 requests and writing answers and faults
// in the shape the Modeler's WCF proxies (basicHttpBinding, XmlSerializer) expect.
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace OnlineServices
{
    public class SoapRequest
    {
        private static readonly XNamespace Envelope = "http://schemas.xmlsoap.org/soap/envelope/";

        public SoapRequest(HttpListenerRequest request)
        {
            var action = request.Headers["SOAPAction"] ?? "";
            Action = action.Trim('"');
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                Document = XDocument.Parse(reader.ReadToEnd());
            Body = Document.Root.Element(Envelope + "Body").Elements().FirstOrDefault();
        }

        /// <summary>The operation: the SOAPAction after the service's namespace.</summary>
        public string Action { get; private set; }
        public XDocument Document { get; private set; }
        /// <summary>The body element (the operation's request element).</summary>
        public XElement Body { get; private set; }

        /// <summary>The text of the first descendant of the body with this local name (namespaces ignored).</summary>
        public string Get(string name)
        {
            return Get(Body, name);
        }

        public static string Get(XElement element, string name)
        {
            var found = element == null ? null : element.Descendants().FirstOrDefault(e => e.Name.LocalName == name);
            return found == null ? null : found.Value;
        }
    }

    public static class Soap
    {
        private const string EnvelopeStart = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>";
        private const string EnvelopeEnd = "</s:Body></s:Envelope>";

        /// <summary>
        /// Answers with the given body element. The proxies with unwrapped message contracts (sign-in,
        /// planning, cloud portal) read their answer element without a namespace under Mono's WCF, as
        /// they also write their requests; the App Store's wrapped operations use their namespace.
        /// </summary>
        public static void Answer(HttpListenerResponse response, XElement body)
        {
            Write(response, 200, EnvelopeStart + body.ToString(SaveOptions.DisableFormatting) + EnvelopeEnd);
        }

        /// <summary>
        /// Answers with a SOAP fault: "s:Client" or "s:Server", or "401", which is how the services say
        /// the user has no access (Mono's WCF cannot read a fault code that is not an XML name, so
        /// there the caller gets a CommunicationException instead of a FaultException).
        /// </summary>
        public static void Fault(HttpListenerResponse response, string code, string message)
        {
            var fault = new XElement("Fault",
                new XElement("faultcode", code),
                new XElement("faultstring", message));
            Write(response, 500, EnvelopeStart + "<s:Fault>" + string.Concat(fault.Elements().Select(e => e.ToString())) + "</s:Fault>" + EnvelopeEnd);
        }

        private static void Write(HttpListenerResponse response, int status, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = "text/xml; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.OutputStream.Close();
        }
    }
}
