// Stand-in for the App Store web service (contract AppStoreService.AppStoreServicePortType,
// namespace http://appstore.example/modeler) and its downloads: offers the .mpk packages of the
// App Store folder. A package X.mpk is app "X"; an optional X.json next to it gives
// {"Name", "Type" (Module, Widget, ...), "Version", "FrameworkVersion", "Paid", "Description",
// "Publisher", "Tags": [...], "Subcategories": [...]}. A paid app is always answered as not paid
// for. Reviews are kept while the service runs; information requests are kept as
// <DataDirectory>/appstore-requests/<n>.txt. The Zenranix SSO module is the app named
// "Zenranix SSO" made with the Modeler's major version.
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
        private readonly string requestsDirectory;
        /// <summary>The reviews per app id, by user name.</summary>
        private readonly Dictionary<string, Dictionary<string, Review>> reviews = new Dictionary<string, Dictionary<string, Review>>();

        public AppStoreService(Settings settings)
        {
            this.settings = settings;
            requestsDirectory = Path.Combine(settings.DataDirectory, "appstore-requests");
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
                case "GetVersions":
                    Soap.Answer(context.Response, new XElement(Ns + "GetVersionsResponse",
                        new XElement(Ns + "GetVersionsResult",
                            apps.Where(a => a.AppId == request.Get("appId")).Select(a => new XElement(Ns + "VersionData",
                                new XElement(Ns + "AppId", a.AppId),
                                new XElement(Ns + "Type", a.Type),
                                new XElement(Ns + "VersionId", a.VersionId),
                                new XElement(Ns + "Name", a.Name),
                                new XElement(Ns + "Version", a.Version),
                                new XElement(Ns + "FrameworkVersion", a.FrameworkVersion),
                                new XElement(Ns + "PublishDate", XmlConvert.ToString(a.PublishDate, XmlDateTimeSerializationMode.Unspecified)))))));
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
                case "GetAppDetails":
                    var details = FindApp(apps, request.Get("appId"));
                    Soap.Answer(context.Response, new XElement(Ns + "GetAppDetailsResponse",
                        details == null ? null : AppDetails(details, apps, "GetAppDetailsResult")));
                    break;
                case "FindApps":
                    var found = FindApps(apps, request).OrderByDescending(a => a.PublishDate).ToList();
                    var findPage = int.Parse(request.Get("page"));
                    var findPageSize = Math.Max(1, int.Parse(request.Get("pageSize")));
                    Soap.Answer(context.Response, new XElement(Ns + "FindAppsResponse",
                        new XElement(Ns + "FindAppsResult",
                            new XElement(Ns + "TotalCount", found.Count),
                            new XElement(Ns + "Apps", found.Skip(findPage * findPageSize).Take(findPageSize).Select(a => new XElement(Ns + "AppOverviewData",
                                new XElement(Ns + "AppId", a.AppId),
                                new XElement(Ns + "Name", a.Name),
                                new XElement(Ns + "Type", a.Type)))))));
                    break;
                case "GetReview":
                    var review = GetReviews(request.Get("appId")).FirstOrDefault(r => r.UserName == request.Get("userName"));
                    Soap.Answer(context.Response, new XElement(Ns + "GetReviewResponse",
                        review == null ? null : ReviewElement(review, "GetReviewResult")));
                    break;
                case "SubmitReview":
                    if (FindApp(apps, request.Get("appId")) == null)
                    {
                        Soap.Fault(context.Response, "s:Client", "Unknown app " + request.Get("appId"));
                        break;
                    }
                    var rating = int.Parse(request.Get("rating"));
                    if (rating < 1 || rating > 5)
                    {
                        Soap.Fault(context.Response, "s:Client", "A rating is 1 to 5 stars.");
                        break;
                    }
                    lock (reviews)
                    {
                        Dictionary<string, Review> appReviews;
                        if (!reviews.TryGetValue(request.Get("appId"), out appReviews))
                            reviews[request.Get("appId")] = appReviews = new Dictionary<string, Review>();
                        appReviews[request.Get("userName")] = new Review { UserName = request.Get("userName"), Rating = rating, Text = request.Get("text") ?? "" };
                    }
                    Soap.Answer(context.Response, new XElement(Ns + "SubmitReviewResponse"));
                    break;
                case "RequestInformation":
                    lock (this)
                    {
                        Directory.CreateDirectory(requestsDirectory);
                        var number = Directory.GetFiles(requestsDirectory, "*.txt").Length + 1;
                        File.WriteAllText(Path.Combine(requestsDirectory, number + ".txt"), string.Format("App: {0}\nFrom: {1}\nSubject: {2}\n\n{3}\n",
                            request.Get("appId"), request.Get("userName"), request.Get("subject"), request.Get("message")));
                    }
                    Soap.Answer(context.Response, new XElement(Ns + "RequestInformationResponse"));
                    break;
                case "GetZenranixSSOModuleVersionID":
                    var major = (request.Get("modelerVersion") ?? "").Split('.')[0];
                    var sso = apps.FirstOrDefault(a => string.Equals(a.Name, "Zenranix SSO", StringComparison.OrdinalIgnoreCase) && a.FrameworkVersion.Split('.')[0] == major);
                    if (sso == null)
                    {
                        Soap.Fault(context.Response, "s:Client", "There is no Zenranix SSO module for Modeler version " + request.Get("modelerVersion"));
                        break;
                    }
                    Soap.Answer(context.Response, new XElement(Ns + "GetZenranixSSOModuleVersionIDResponse",
                        new XElement(Ns + "GetZenranixSSOModuleVersionIDResult", sso.VersionId)));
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

        /// <summary>The app with this app id or version id.</summary>
        private static App FindApp(List<App> apps, string id)
        {
            return apps.FirstOrDefault(a => a.AppId == id || a.VersionId == id);
        }

        /// <summary>
        /// The apps of the FindApps request: every package is public, so the private and
        /// enterprise stores have none; an empty text or tag and a number 0 narrow nothing.
        /// </summary>
        private static IEnumerable<App> FindApps(List<App> apps, SoapRequest request)
        {
            var privacy = request.Get("privacy");
            if (privacy == "Private" || privacy == "PrivateApps" || privacy == "Enterprise")
                return new List<App>();
            var searchText = request.Get("searchText") ?? "";
            var subcategoryNumber = long.Parse(request.Get("subcategoryNumber") ?? "0");
            var tag = request.Get("tag") ?? "";
            var publisherNumber = long.Parse(request.Get("publisherNumber") ?? "0");
            var subcategories = Numbered(apps.SelectMany(a => a.Subcategories));
            var publishers = Numbered(apps.Where(a => a.Publisher != null).Select(a => a.Publisher));
            return apps.Where(a =>
                (searchText == "" || a.Name.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0 || (a.Description ?? "").IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0)
                && (subcategoryNumber == 0 || a.Subcategories.Any(s => subcategories[s] == subcategoryNumber))
                && (tag == "" || a.Tags.Contains(tag))
                && (publisherNumber == 0 || (a.Publisher != null && publishers[a.Publisher] == publisherNumber)));
        }

        /// <summary>Numbers (from 1) for the distinct names, in name order.</summary>
        private static Dictionary<string, long> Numbered(IEnumerable<string> names)
        {
            var numbers = new Dictionary<string, long>();
            foreach (var name in names.Distinct().OrderBy(n => n, StringComparer.Ordinal))
                numbers[name] = numbers.Count + 1;
            return numbers;
        }

        private XElement AppDetails(App app, List<App> apps, string elementName)
        {
            var appReviews = GetReviews(app.AppId);
            var subcategories = Numbered(apps.SelectMany(a => a.Subcategories));
            var publishers = Numbered(apps.Where(a => a.Publisher != null).Select(a => a.Publisher));
            return new XElement(Ns + elementName,
                new XElement(Ns + "AppId", app.AppId),
                new XElement(Ns + "Name", app.Name),
                new XElement(Ns + "Type", app.Type),
                new XElement(Ns + "Description", app.Description ?? ""),
                new XElement(Ns + "PublisherName", app.Publisher ?? ""),
                new XElement(Ns + "PublisherType", "Company"),
                new XElement(Ns + "PublisherNumber", app.Publisher == null ? 0 : publishers[app.Publisher]),
                new XElement(Ns + "PublishDate", XmlConvert.ToString(app.PublishDate, XmlDateTimeSerializationMode.Unspecified)),
                new XElement(Ns + "VersionNumber", app.Version),
                new XElement(Ns + "FrameworkVersion", app.FrameworkVersion),
                new XElement(Ns + "Pricing", app.Paid ? "Paid" : "Free"),
                new XElement(Ns + "IsPrivate", "false"),
                new XElement(Ns + "ReleaseNotes", ""),
                new XElement(Ns + "Rating", appReviews.Count == 0 ? 0 : (int)Math.Round(appReviews.Average(r => r.Rating))),
                new XElement(Ns + "SourceFileName", Path.GetFileName(app.FilePath)),
                new XElement(Ns + "Subcategories", app.Subcategories.Select(s => new XElement(Ns + "MxSubcategory",
                    new XElement(Ns + "Number", subcategories[s]),
                    new XElement(Ns + "Name", s)))),
                new XElement(Ns + "Tags", app.Tags.Select(tag => new XElement(Ns + "MxTag", new XElement(Ns + "Name", tag)))),
                new XElement(Ns + "Comments", appReviews.Select(r => ReviewElement(r, "MxReview"))));
        }

        private static XElement ReviewElement(Review review, string elementName)
        {
            return new XElement(Ns + elementName,
                new XElement(Ns + "UserName", review.UserName),
                new XElement(Ns + "Rating", review.Rating),
                new XElement(Ns + "Text", review.Text));
        }

        private List<Review> GetReviews(string appId)
        {
            lock (reviews)
            {
                Dictionary<string, Review> appReviews;
                return reviews.TryGetValue(appId ?? "", out appReviews) ? appReviews.Values.ToList() : new List<Review>();
            }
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
            public string Description { get; set; }
            public string Publisher { get; set; }
            public List<string> Tags { get; set; } = new List<string>();
            public List<string> Subcategories { get; set; } = new List<string>();
            [JsonIgnore] public string FilePath { get; set; }
            [JsonIgnore] public DateTime PublishDate { get; set; }
            [JsonIgnore] public string VersionId { get { return AppId + "@" + Version; } }
        }

        private class Review
        {
            public string UserName { get; set; }
            public int Rating { get; set; }
            public string Text { get; set; }
        }
    }
}
