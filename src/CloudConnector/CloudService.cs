/*
 * Each public method builds a path from escaped ids, sends it through Call, and reads named fields
 * from the JSON object that comes back. Call adds basic credentials from the MxID connector to
 * every request, writes a body only when it is given one, and turns any WebException into a
 * CloudServiceException through ToCloudServiceException. The user name and password are read from
 * the connector at each call, so a changed sign-in applies to the next request.
 * BuildDeploymentPackage returns a job id, and GetBuildJobStatus takes that id to report on the
 * build.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Zenranix.Modeler.MxIDConnector;

namespace Zenranix.Modeler.CloudConnector
{
    /// <summary>
    /// Calls the cloud build service at the configured URL (appSettings "CloudService" plus the
    /// environment) with JSON over HTTP, as the signed-in user (basic authentication). An error
    /// answer carries {"errorCode": ..., "message": ...}: 401 is an authentication error, other
    /// 4xx answers are client errors, anything else is a server error.
    /// </summary>
    public class CloudService : ICloudService
    {
        private readonly string baseUrl;
        private readonly IMxIDConnector mxid;

        public CloudService(string baseUrl, IMxIDConnector mxid)
        {
            // Null becomes empty, and trailing slashes are removed because every path begins with
            // "/": a base of "root/" and the path "/jobs/7" join as "root/jobs/7", not
            // "root//jobs/7".
            this.baseUrl = (baseUrl ?? "").TrimEnd('/');
            this.mxid = mxid;
        }

        public IApp GetApp(string projectId)
        {
            // The id is escaped as a single path segment, so "a b/c" is sent as "a%20b%2Fc" and
            // cannot add a segment.
            var app = Call("GET", "/apps/" + Uri.EscapeDataString(projectId), null);
            // appType is matched ignoring case, so "sandbox" gives Sandbox; LicenseeName is null
            // when the answer has no licenseeName field.
            return new App(
                (string)app["name"],
                (string)app["url"],
                (AppType)Enum.Parse(typeof(AppType), (string)app["appType"], true),
                (string)app["licenseeName"]);
        }

        public bool CanBuildZenranixVersion(string version)
        {
            return (bool)Call("GET", "/versions/" + Uri.EscapeDataString(version) + "/canbuild", null)["result"];
        }

        public string BuildDeploymentPackage(string projectId, string branchRelativeUrl, long revision, int major, int minor, int build, string description)
        {
            // The parameters map to JSON fields; branchRelativeUrl is sent as "branch".
            var request = new JObject
            {
                { "branch", branchRelativeUrl },
                { "revision", revision },
                { "major", major },
                { "minor", minor },
                { "build", build },
                { "description", description }
            };
            // The jobId returned here is the id GetBuildJobStatus takes.
            return (string)Call("POST", "/apps/" + Uri.EscapeDataString(projectId) + "/builds", request)["jobId"];
        }

        public IBuildJob GetBuildJobStatus(string jobId)
        {
            var job = Call("GET", "/jobs/" + Uri.EscapeDataString(jobId), null);
            // The status is matched ignoring case; reasonForFailure is null when the answer leaves
            // it out.
            return new BuildJob(
                (BuildJobStatus)Enum.Parse(typeof(BuildJobStatus), (string)job["status"], true),
                (string)job["reasonForFailure"]);
        }

        private JObject Call(string method, string path, JObject body)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(baseUrl + path);
                request.Method = method;
                request.Accept = "application/json";
                // The user name and password are joined by a colon, UTF-8 encoded and Base64
                // encoded: user "u" with password "p" gives "dTpw".
                var credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(mxid.UserName + ":" + mxid.Password));
                request.Headers[HttpRequestHeader.Authorization] = "Basic " + credentials;
                // Only BuildDeploymentPackage passes a body; the GET calls send no content.
                if (body != null)
                {
                    var bytes = Encoding.UTF8.GetBytes(body.ToString(Formatting.None));
                    request.ContentType = "application/json; charset=utf-8";
                    // ContentLength is the byte count, which differs from the character count for
                    // non-ASCII text ("é" is two bytes). It must be set before the request stream
                    // is opened.
                    request.ContentLength = bytes.Length;
                    using (var stream = request.GetRequestStream())
                        stream.Write(bytes, 0, bytes.Length);
                }
                // GetResponse throws a WebException for error statuses, so only successful answers
                // are parsed here; the using closes the response.
                using (var response = (HttpWebResponse)request.GetResponse())
                    return JObject.Parse(ReadBody(response));
            }
            catch (WebException e)
            {
                throw ToCloudServiceException(e);
            }
        }

        internal static CloudServiceException ToCloudServiceException(WebException e)
        {
            var response = e.Response as HttpWebResponse;
            // When there is no HTTP answer at all, as when the host cannot be reached, the failure
            // counts as a server error with no error code.
            if (response == null)
                return new CloudServiceException(CloudServiceErrorType.Server, null, e.Message, e);

            string errorCode = null;
            string message = e.Message;
            // If the error body is not JSON, errorCode stays null and the WebException's own
            // message is kept.
            try
            {
                var error = JObject.Parse(ReadBody(response));
                errorCode = (string)error["errorCode"];
                message = (string)error["message"] ?? message;
            }
            catch (JsonException)
            {
            }
            var status = (int)response.StatusCode;
            // Status 401 gives Authentication, 404 or 409 give Client, and 500 or 503 give Server.
            var errorType = status == 401 ? CloudServiceErrorType.Authentication
                : status >= 400 && status < 500 ? CloudServiceErrorType.Client
                : CloudServiceErrorType.Server;
            return new CloudServiceException(errorType, errorCode, message, e);
        }

        private static string ReadBody(WebResponse response)
        {
            // The body is read as UTF-8, whatever charset the response declares.
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// Holds an immutable copy of the fields from one GetApp answer.
        /// </summary>
        private class App : IApp
        {
            public App(string name, string url, AppType appType, string licenseeName)
            {
                Name = name;
                Url = url;
                AppType = appType;
                LicenseeName = licenseeName;
            }

            public string Name { get; private set; }
            public string Url { get; private set; }
            public AppType AppType { get; private set; }
            public string LicenseeName { get; private set; }
        }

        private class BuildJob : IBuildJob
        {
            public BuildJob(BuildJobStatus status, string reasonForFailure)
            {
                Status = status;
                ReasonForFailure = reasonForFailure;
            }

            public BuildJobStatus Status { get; private set; }
            public string ReasonForFailure { get; private set; }
        }
    }
}
