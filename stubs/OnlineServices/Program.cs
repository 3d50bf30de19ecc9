// Stand-in for the online services of the Modeler: one HTTP listener on 127.0.0.1 that answers
// sign-in (/ws/mxid), the planning service (/ws/sprintr), the App Store (/ws/appstore and
// /appstore/download/), the cloud (/cloud/, /ws/cloudportal) and the feedback tracker
// (/submitissue/). Usage: mono OnlineServices.exe [settings.json]
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace OnlineServices
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var settingsPath = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "onlineservices.json");
            var settings = Settings.Load(settingsPath);
            Directory.CreateDirectory(settings.DataDirectory);

            var store = new ProjectStore(Path.Combine(settings.DataDirectory, "projects.json"));
            var repositories = new Repositories(settings);
            var mxid = new MxIDService(settings);
            var planner = new PlannerService(settings, store, repositories);
            var appStore = new AppStoreService(settings);
            var cloud = new CloudService(settings);
            var feedback = new FeedbackTracker(settings);

            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", settings.Port));
            listener.Start();
            repositories.Start();
            Console.WriteLine("Online services stand-in listening on http://127.0.0.1:{0}/", settings.Port);

            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (HttpListenerException)
                    {
                        return;
                    }
                    ThreadPool.QueueUserWorkItem(_ => Serve(context, mxid, planner, appStore, cloud, feedback));
                }
            }) { IsBackground = true }.Start();

            stop.WaitOne();
            listener.Stop();
            return 0;
        }

        private static void Serve(HttpListenerContext context, MxIDService mxid, PlannerService planner, AppStoreService appStore, CloudService cloud, FeedbackTracker feedback)
        {
            var path = context.Request.Url.AbsolutePath;
            try
            {
                if (path.StartsWith("/ws/mxid"))
                    mxid.Handle(context);
                else if (path.StartsWith("/ws/sprintr"))
                    planner.Handle(context);
                else if (path.StartsWith("/ws/appstore"))
                    appStore.Handle(context);
                else if (path.StartsWith("/appstore/download/"))
                    appStore.Download(context, Uri.UnescapeDataString(path.Substring("/appstore/download/".Length)));
                else if (path.StartsWith("/ws/cloudportal"))
                    cloud.HandlePortal(context);
                else if (path.StartsWith("/cloud/"))
                    cloud.Handle(context, path.Substring("/cloud/".Length));
                else if (path.StartsWith("/submitissue"))
                    feedback.Handle(context);
                else
                {
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                }
                Console.WriteLine("{0} {1} -> {2}", context.Request.HttpMethod, path, context.Response.StatusCode);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("{0} {1} failed: {2}", context.Request.HttpMethod, path, e);
                try
                {
                    Soap.Fault(context.Response, "s:Server", e.Message);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
