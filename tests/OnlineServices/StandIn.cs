/*
 * Hosts the stub services in process for the online-service tests. The constructor writes a
 * settings file and a projects file to a fresh temporary folder, then builds the services from
 * them. A background thread routes every request on one HttpListener by path prefix. SignedIn
 * prepares an MxID by setting its private fields, so connectors work without the sign-in dialog.
 * Dispose stops the listener, which ends the routing thread, and deletes the folder.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.MxIDIntegration;

namespace Zenranix.Modeler.Tests.OnlineServices
{
    /// <summary>
    /// The sign-in, planning, App Store and feedback services of stubs/OnlineServices on 127.0.0.1:18763,
    /// where the tests' App.config points the endpoints, with one user and the projects given, in a
    /// temporary folder (the App Store's packages in AppStoreFolder).
    /// </summary>
    internal sealed class StandIn : IDisposable
    {
        public const string UserName = "demo@example.com";
        public const string Password = "demo";

        private readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Each instance gets its own folder, which Dispose deletes.
        /// </summary>
        private readonly string directory = Path.Combine(Path.GetTempPath(), "onlineservices-tests-" + Guid.NewGuid().ToString("N"));

        public StandIn(bool projectsV2, params global::OnlineServices.Project[] projects)
        {
            Directory.CreateDirectory(Path.Combine(directory, "data"));
            AppStoreFolder = Path.Combine(directory, "appstore");
            Directory.CreateDirectory(AppStoreFolder);
            ProjectsFile = Path.Combine(directory, "data", "projects.json");
            // With no projects given, params passes an empty array, so the file holds an empty
            // JSON list.
            File.WriteAllText(ProjectsFile, JsonConvert.SerializeObject(projects));
            var settingsPath = Path.Combine(directory, "onlineservices.json");
            // The port must match the listener prefix below. Users holds the one account;
            // ProjectsV2 decides how the planner answers GetProjectsV2.
            File.WriteAllText(settingsPath, JsonConvert.SerializeObject(new { Port = 18763, Users = new System.Collections.Generic.Dictionary<string, string> { { UserName, Password } }, SvnPort = 0, ProjectsV2 = projectsV2 }));
            // The settings are read back through the services' own loader, so they are parsed the
            // way the services parse them.
            var settings = global::OnlineServices.Settings.Load(settingsPath);
            var mxid = new global::OnlineServices.MxIDService(settings);
            // The planner reads and writes projects through ProjectStore on ProjectsFile, which
            // the tests then inspect.
            var planner = new global::OnlineServices.PlannerService(settings, new global::OnlineServices.ProjectStore(ProjectsFile), new global::OnlineServices.Repositories(settings));
            var appStore = new global::OnlineServices.AppStoreService(settings);
            var feedback = new global::OnlineServices.FeedbackTracker(settings);

            // The port is fixed, so starting fails while another listener holds it; only one
            // StandIn can run at a time.
            listener.Prefixes.Add("http://127.0.0.1:18763/");
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        // Throws once Dispose stops the listener, which ends the loop through the
                        // catch.
                        var context = listener.GetContext();
                        var path = context.Request.Url.AbsolutePath;
                        // Each listed prefix goes to its service; any other path goes to the
                        // planner. A download request passes the percent-decoded rest of the path
                        // as the package name.
                        if (path.StartsWith("/ws/mxid"))
                            mxid.Handle(context);
                        else if (path.StartsWith("/ws/appstore"))
                            appStore.Handle(context);
                        else if (path.StartsWith("/submitissue/"))
                            feedback.Handle(context);
                        else if (path.StartsWith("/appstore/download/"))
                            appStore.Download(context, Uri.UnescapeDataString(path.Substring("/appstore/download/".Length)));
                        else
                            planner.Handle(context);
                    }
                }
                catch (Exception)
                {
                    // The listener was stopped.
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>The App Store's .mpk packages (with an optional X.json beside X.mpk).</summary>
        public string AppStoreFolder { get; private set; }

        /// <summary>The feedback tracker's cases, one file each.</summary>
        public string FeedbackFolder { get { return Path.Combine(directory, "data", "feedback"); } }

        /// <summary>The planning service's projects and stories.</summary>
        public string ProjectsFile { get; private set; }

        /// <summary>The program's sign-in connector, signed in as the given user (as a sign-in leaves it).</summary>
        public static MxID SignedIn(string userName = UserName, string password = Password)
        {
            // Nothing is sent to the service; the private fields are set to the state a successful
            // sign-in leaves.
            var mxid = new MxID(DtapEnvironment.P);
            Set(mxid, "authorizationResult", AuthorizationResult.SignedIn);
            Set(mxid, "userName", userName);
            Set(mxid, "password", password);
            return mxid;
        }

        private static void Set(MxID mxid, string field, object value)
        {
            // A misspelled field name makes GetField return null and SetValue throw.
            typeof(MxID).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mxid, value);
        }

        public void Dispose()
        {
            // The listener is stopped first so the routing thread ends before its files are
            // deleted.
            listener.Stop();
            listener.Close();
            try
            {
                // An IOException, such as a file still open, is ignored and leaves the folder
                // behind.
                Directory.Delete(directory, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
