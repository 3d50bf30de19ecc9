/*
 * Gives each WCF client test its own HTTP endpoint. The constructor picks a free loopback port,
 * starts an HttpListener on it, and runs a background loop. The loop stores each request body in
 * LastRequest and writes the fixed status, content type and body. Dispose stops the listener,
 * which makes the blocked GetContext throw and ends the loop.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Zenranix.Modeler.Tests.OnlineServices
{
    /// <summary>
    /// Answers every request on a free 127.0.0.1 port with one fixed status and body, and keeps the
    /// last request body.
    /// </summary>
    internal sealed class OneAnswerServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Thread thread;

        public OneAnswerServer(int status, string contentType, string body)
        {
            // Port 0 makes the operating system choose a free port; the probe is stopped so
            // HttpListener can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // HttpListener prefixes must end in a slash.
            Url = string.Format("http://127.0.0.1:{0}/ws/test/", port);
            listener.Prefixes.Add(Url);
            listener.Start();
            thread = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        // Blocks until a request arrives, and throws once the listener is stopped.
                        var context = listener.GetContext();
                        using (var reader = new StreamReader(context.Request.InputStream))
                            LastRequest = reader.ReadToEnd();
                        // The length comes from the UTF-8 bytes, not the string, so non-ASCII text
                        // still gets the right Content-Length.
                        var bytes = Encoding.UTF8.GetBytes(body);
                        context.Response.StatusCode = status;
                        context.Response.ContentType = contentType;
                        context.Response.ContentLength64 = bytes.Length;
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        // Closing the output stream completes the response.
                        context.Response.OutputStream.Close();
                    }
                }
                catch (Exception)
                {
                    // The listener was stopped.
                }
            }) { IsBackground = true };
            thread.Start();
        }

        public string Url { get; private set; }
        public string LastRequest { get; private set; }

        public static string Envelope(string body)
        {
            // Wraps the body in a SOAP 1.1 envelope, the version that BasicHttpBinding speaks.
            return "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>" + body + "</s:Body></s:Envelope>";
        }

        public void Dispose()
        {
            listener.Stop();
            listener.Close();
        }
    }
}
