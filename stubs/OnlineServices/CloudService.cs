// Stand-in for the cloud build service (the Modeler's CloudConnector.CloudService, JSON over
// HTTP under /cloud/) and for the legacy cloud portal web service (/ws/cloudportal). A project's
// cloud app comes from the CloudApps setting; a build job reports Running twice, then Finished.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace OnlineServices
{
    public class CloudService
    {
        private readonly Settings settings;
        private readonly Dictionary<string, int> jobPolls = new Dictionary<string, int>();

        public CloudService(Settings settings)
        {
            this.settings = settings;
        }

        public void Handle(HttpListenerContext context, string path)
        {
            if (!IsAuthorized(context.Request))
            {
                Answer(context.Response, 401, new JObject { { "errorCode", "ERR_AUTHENTICATION" }, { "message", "Unknown user or wrong password." } });
                return;
            }
            var parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 2 && parts[0] == "apps" && context.Request.HttpMethod == "GET")
            {
                CloudApp app;
                if (!settings.CloudApps.TryGetValue(parts[1], out app))
                {
                    Answer(context.Response, 404, new JObject { { "errorCode", "ERR_APP_DOES_NOT_EXIST" }, { "message", "There is no cloud app for this project." } });
                    return;
                }
                Answer(context.Response, 200, new JObject { { "name", app.Name }, { "url", app.Url }, { "appType", app.AppType }, { "licenseeName", app.LicenseeName } });
            }
            else if (parts.Length == 3 && parts[0] == "versions" && parts[2] == "canbuild")
            {
                Answer(context.Response, 200, new JObject { { "result", true } });
            }
            else if (parts.Length == 3 && parts[0] == "apps" && parts[2] == "builds" && context.Request.HttpMethod == "POST")
            {
                if (!settings.CloudApps.ContainsKey(parts[1]))
                {
                    Answer(context.Response, 404, new JObject { { "errorCode", "ERR_APP_DOES_NOT_EXIST" }, { "message", "There is no cloud app for this project." } });
                    return;
                }
                var jobId = Guid.NewGuid().ToString();
                lock (jobPolls)
                    jobPolls[jobId] = 0;
                Answer(context.Response, 200, new JObject { { "jobId", jobId } });
            }
            else if (parts.Length == 2 && parts[0] == "jobs")
            {
                int polls;
                lock (jobPolls)
                {
                    if (!jobPolls.TryGetValue(parts[1], out polls))
                    {
                        Answer(context.Response, 404, new JObject { { "errorCode", "ERR_JOB_DOES_NOT_EXIST" }, { "message", "Unknown build job." } });
                        return;
                    }
                    jobPolls[parts[1]] = polls + 1;
                }
                Answer(context.Response, 200, new JObject { { "status", polls < 2 ? "Running" : "Finished" }, { "reasonForFailure", null } });
            }
            else
            {
                Answer(context.Response, 404, new JObject { { "errorCode", "ERR_NOT_FOUND" }, { "message", "Unknown request " + path } });
            }
        }

        /// <summary>The legacy portal service: no apps, every version can be built, nothing else is offered.</summary>
        public void HandlePortal(HttpListenerContext context)
        {
            var request = new SoapRequest(context.Request);
            var operation = request.Body.Name.LocalName;
            if (operation == "CanBuildZenranixVersion")
            {
                Soap.Answer(context.Response, new XElement("CanBuildZenranixVersionResponse", new XElement("Result", "true")));
                return;
            }
            if (!settings.IsUser(request.Get("UserName"), request.Get("Password")))
            {
                Soap.Fault(context.Response, "401", "The user has no access to the cloud.");
                return;
            }
            if (operation == "GetApps")
                Soap.Answer(context.Response, new XElement("GetAppsResponse"));
            else
                Soap.Fault(context.Response, "s:Server", "The cloud portal stand-in does not offer " + operation + ".");
        }

        private bool IsAuthorized(HttpListenerRequest request)
        {
            var header = request.Headers["Authorization"];
            if (header == null || !header.StartsWith("Basic "))
                return false;
            var credentials = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6)));
            var colon = credentials.IndexOf(':');
            return colon > 0 && settings.IsUser(credentials.Substring(0, colon), credentials.Substring(colon + 1));
        }

        private static void Answer(HttpListenerResponse response, int status, JObject body)
        {
            var bytes = Encoding.UTF8.GetBytes(body.ToString());
            response.StatusCode = status;
            response.ContentType = "application/json; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.OutputStream.Close();
        }
    }
}
