// Stand-in for the App Store web service (contract AppStoreService.AppStoreServicePortType,
// namespace http://appstore.example/modeler) and its downloads: offers the .mpk packages of the
// App Store folder. A package X.mpk is app "X"; an optional X.json next to it gives
// {"Name", "Type" (Module, Widget, ...), "Version", "FrameworkVersion", "Paid"}. A paid app is
// always answered as not paid for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;
using Newtonsoft.Json;

namespace OnlineServices
{
    public class AppStoreService
    {
        private static readonly XNamespace Ns = "http://appstore.example/modeler";
        private readonly Settings settings;

        public AppStoreService(Settings settings)
        {
            this.settings = settings;
        }

        public void Handle(HttpListenerContext context)
        {
            var request = new SoapRequest(context.Request);
            var operation = request.Body.Name.LocalName;
            if (!settings.IsUser(request.Get("username"), request.Get("password")))
            {
                Soap.Fault(context.Response, "401", "Unknown user or wrong password.");
                return;
            }
            var apps = ListApps();
            switch (operation)
            {
                case "GetApp":
                    var app = apps.FirstOrDefault(a => a.AppId == request.Get("appId"));
                    Soap.Answer(context.Response, new XElement(Ns + "GetAppResponse",
                        app == null ? null : new XElement(Ns + "GetAppResult",
                            new XElement(Ns + "AppId", app.AppId),
                            new XElement(Ns + "Name", app.Name),
                            new XElement(Ns + "Type", app.Type),
                            new XElement(Ns + "FrameworkVersion", app.FrameworkVersion),
                            new XElement(Ns + "VersionNumber", app.Version))));
                    break;
                case "GetVersions":
                    Soap.Answer(context.Response, new XElement(Ns + "GetVersionsResponse",
                        new XElement(Ns + "GetVersionsResult",
                            apps.Where(a => a.AppId == request.Get("appId")).Select(a => new XElement(Ns + "VersionData",
                                new XElement(Ns + "VersionId", a.VersionId),
                                new XElement(Ns + "Name", a.Name),
                                new XElement(Ns + "Version", a.Version),
                                new XElement(Ns + "FrameworkVersion", a.FrameworkVersion),
                                new XElement(Ns + "PublishDate", XmlConvert.ToString(a.PublishDate, XmlDateTimeSerializationMode.Unspecified)))))));
                    break;
                case "GetApps":
                    // Every package is public; newest first.
                    var privacy = request.Get("privacy");
                    var listed = privacy == "Private" ? new List<App>() : apps.OrderByDescending(a => a.PublishDate).ToList();
                    var page = int.Parse(request.Get("page"));
                    var pageSize = Math.Max(1, int.Parse(request.Get("pageSize")));
                    Soap.Answer(context.Response, new XElement(Ns + "GetAppsResponse",
                        new XElement(Ns + "GetAppsResult",
                            new XElement(Ns + "TotalCount", listed.Count),
                            new XElement(Ns + "Apps", listed.Skip(page * pageSize).Take(pageSize).Select(a => new XElement(Ns + "AppOverviewData",
                                new XElement(Ns + "AppId", a.AppId),
                                new XElement(Ns + "Name", a.Name),
                                new XElement(Ns + "Type", a.Type)))))));
                    break;
                case "GetDownloadLocation":
                    var downloadId = request.Get("downloadId");
                    var download = apps.FirstOrDefault(a => a.AppId == downloadId || a.VersionId == downloadId);
                    if (download == null)
                    {
                        Soap.Fault(context.Response, "s:Client", "Unknown app " + downloadId);
                        break;
                    }
                    Soap.Answer(context.Response, new XElement(Ns + "GetDownloadLocationResponse",
                        new XElement(Ns + "GetDownloadLocationResult",
                            new XElement(Ns + "IsPaidFor", download.Paid ? "false" : "true"),
                            new XElement(Ns + "Url", download.Paid ? "" : string.Format("http://127.0.0.1:{0}/appstore/download/{1}", settings.Port, Uri.EscapeDataString(download.AppId))))));
                    break;
                default:
                    Soap.Fault(context.Response, "s:Client", "Unknown operation " + operation);
                    break;
            }
        }

        /// <summary>Serves /appstore/download/&lt;app id&gt;: the package, unless the app is paid.</summary>
        public void Download(HttpListenerContext context, string appId)
        {
            var app = ListApps().FirstOrDefault(a => a.AppId == appId);
            if (app == null || app.Paid)
            {
                context.Response.StatusCode = app == null ? 404 : 402;
                context.Response.Close();
                return;
            }
            context.Response.ContentType = "application/octet-stream";
            using (var file = File.OpenRead(app.FilePath))
            {
                context.Response.ContentLength64 = file.Length;
                file.CopyTo(context.Response.OutputStream);
            }
            context.Response.OutputStream.Close();
        }

        private List<App> ListApps()
        {
            if (!Directory.Exists(settings.AppStoreFolder))
                return new List<App>();
            return Directory.GetFiles(settings.AppStoreFolder, "*.mpk").OrderBy(f => f).Select(ReadApp).ToList();
        }

        private App ReadApp(string packagePath)
        {
            var app = new App();
            var descriptionPath = Path.ChangeExtension(packagePath, ".json");
            if (File.Exists(descriptionPath))
                JsonConvert.PopulateObject(File.ReadAllText(descriptionPath), app);
            app.AppId = Path.GetFileNameWithoutExtension(packagePath);
            app.FilePath = packagePath;
            app.Name = app.Name ?? app.AppId;
            app.FrameworkVersion = app.FrameworkVersion ?? settings.FrameworkVersion;
            app.PublishDate = File.GetLastWriteTime(packagePath);
            return app;
        }

        private class App
        {
            public string AppId { get; set; }
            public string Name { get; set; }
            public string Type { get; set; } = "Module";
            public string Version { get; set; } = "1.0.0";
            public string FrameworkVersion { get; set; }
            public bool Paid { get; set; }
            [JsonIgnore] public string FilePath { get; set; }
            [JsonIgnore] public DateTime PublishDate { get; set; }
            [JsonIgnore] public string VersionId { get { return AppId + "@" + Version; } }
        }
    }
}
