/*
 * Each test gets its own temporary folder with two packages, a settings file and an App Store
 * service, served on a free loopback port by an HttpListener on a background thread. The thread
 * sends /appstore/download/ paths to Download and every other request to Handle. The SOAP client
 * talks to /ws/appstore, the path Handle answers. Dispose aborts the client, stops the listener to
 * end the thread, and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Newtonsoft.Json;
using Xunit;
using Zenranix.Modeler.AppStoreConnector.Proxies;
using Zenranix.Modeler.WindowsShell.AppStoreService;

namespace Zenranix.Modeler.Tests.AppStore
{
    // The App Store stand-in (stubs/OnlineServices) as the Modeler's App Store proxy reads it: it
    // lists the .mpk packages of its folder and serves them, a paid one answers "not paid for",
    // and reviews come back in the app's details.
    public sealed class AppStoreServiceTests : IDisposable
    {
        /// <summary>
        /// These are the credentials sent with every call; they match the single user demo/demo
        /// written into the settings below.
        /// </summary>
        private static readonly authentication User = new authentication { username = "demo", password = "demo" };

        /// <summary>
        /// A new GUID per test instance keeps tests from sharing packages or reviews.
        /// </summary>
        private readonly string directory = Path.Combine(Path.GetTempPath(), "appstore-tests-" + Guid.NewGuid().ToString("N"));
        private readonly HttpListener listener = new HttpListener();
        private readonly AppStoreServicePortTypeClient client;

        public AppStoreServiceTests()
        {
            var folder = Path.Combine(directory, "appstore");
            Directory.CreateDirectory(folder);
            // Charts has no .json beside it, and the tests expect it to be listed, served and
            // priced Free.
            File.WriteAllText(Path.Combine(folder, "Charts.mpk"), "charts package");
            File.WriteAllText(Path.Combine(folder, "Excel.mpk"), "excel package");
            // This file marks Excel as paid and tags it "export", which the search and download
            // tests rely on.
            File.WriteAllText(Path.Combine(folder, "Excel.json"), "{\"Name\": \"Excel exporter\", \"Paid\": true, \"Tags\": [\"export\"]}");

            // Binding to port 0 lets the OS pick a free port. It is released at once so the
            // HttpListener and the client can use that number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var settingsPath = Path.Combine(directory, "onlineservices.json");
            File.WriteAllText(settingsPath, JsonConvert.SerializeObject(new { Port = port, Users = new { demo = "demo" }, DataDirectory = "data", AppStoreFolder = "appstore" }));
            var service = new global::OnlineServices.AppStoreService(global::OnlineServices.Settings.Load(settingsPath));

            // The prefix uses the same host and port as the client's endpoint.
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        // GetContext blocks until a request arrives. Once Dispose stops the
                        // listener it throws, and the catch below ends the thread.
                        var context = listener.GetContext();
                        var path = context.Request.Url.AbsolutePath;
                        // The rest of the path, unescaped, names the package to serve.
                        if (path.StartsWith("/appstore/download/"))
                            service.Download(context, Uri.UnescapeDataString(path.Substring("/appstore/download/".Length)));
                        else
                            service.Handle(context);
                    }
                }
                catch (Exception)
                {
                    // The listener was stopped.
                }
            }) { IsBackground = true }.Start();
            client = new AppStoreServicePortTypeClient(new BasicHttpBinding(), new EndpointAddress(string.Format("http://127.0.0.1:{0}/ws/appstore", port)));
        }

        [Fact]
        public void ThePackagesOfTheFolderAreListedAndAPaidOneIsNotServed()
        {
            // With an empty search and PublicAndPrivateApps, both packages match.
            var page = client.FindApps(User, AppStoreConnector.PrivacyType.PublicAndPrivateApps, "", 0, "", PublisherType.User, 0, 0, 10);

            Assert.Equal(2, page.TotalCount);
            // The ids are sorted because the listing order is not asserted.
            Assert.Equal(new[] { "Charts", "Excel" }, page.Apps.Select(a => a.AppId).OrderBy(a => a).ToArray());

            // Excel is paid, so it is reported not paid for and gets no URL.
            var paid = client.GetDownloadLocation(User, "Excel");
            Assert.False(paid.IsPaidFor);
            Assert.True(string.IsNullOrEmpty(paid.Url));

            // The free package's URL goes through the download route and returns the text written
            // above.
            var free = client.GetDownloadLocation(User, "Charts");
            Assert.True(free.IsPaidFor);
            using (var web = new WebClient())
                Assert.Equal("charts package", web.DownloadString(free.Url));
        }

        [Fact]
        public void TheSearchNarrowsToTheTaggedAppAndThePrivateStoreHasNone()
        {
            // Only Excel carries the "export" tag.
            var tagged = client.FindApps(User, AppStoreConnector.PrivacyType.PublicAndPrivateApps, "", 0, "export", PublisherType.User, 0, 0, 10);
            var privateApps = client.FindApps(User, AppStoreConnector.PrivacyType.PrivateApps, "", 0, "", PublisherType.User, 0, 0, 10);

            Assert.Equal(new[] { "Excel" }, tagged.Apps.Select(a => a.AppId).ToArray());
            Assert.Equal(0, privateApps.TotalCount);
        }

        [Fact]
        public void AReviewIsTheUsersAndCountsInTheAppsRating()
        {
            client.SubmitReview(User, "Charts", 4, "Works well.", "demo", "demo");

            var review = client.GetReview(User, "Charts", "demo");
            var app = client.GetAppDetails(User, "Charts");

            Assert.Equal(4, review.Rating);
            // A single review of 4 makes the app's rating 4.
            Assert.Equal(4, app.Rating);
            Assert.Equal("Works well.", app.Comments.Single().Text);
            Assert.Equal(PricingType.Free, app.Pricing);
            // Excel has no review from demo, so the result is null.
            Assert.Null(client.GetReview(User, "Excel", "demo"));
        }

        public void Dispose()
        {
            // Abort drops the channel at once, with no close handshake with the service.
            client.Abort();
            // Stopping the listener makes the pending GetContext throw, which ends the serving
            // thread.
            listener.Stop();
            listener.Close();
            Directory.Delete(directory, true);
        }
    }
}
