// Stand-in for the online services: the settings of the stand-in (onlineservices.json).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace OnlineServices
{
    public class Settings
    {
        /// <summary>The port on 127.0.0.1 all services answer on.</summary>
        public int Port { get; set; } = 8700;

        /// <summary>The users that can sign in, with their passwords.</summary>
        public Dictionary<string, string> Users { get; set; } = new Dictionary<string, string>();

        /// <summary>Holds projects.json, the Subversion repositories (repos/) and the received feedback (feedback/).</summary>
        public string DataDirectory { get; set; } = "data";

        /// <summary>The port svnserve serves the repositories on; 0 serves them as file:// URLs.</summary>
        public int SvnPort { get; set; } = 3690;

        /// <summary>The folder whose .mpk packages the App Store offers.</summary>
        public string AppStoreFolder { get; set; } = "appstore";

        /// <summary>The Modeler version App Store packages are made with, unless their .json says otherwise.</summary>
        public string FrameworkVersion { get; set; } = "5.0.0";

        /// <summary>False answers GetProjectsV2 with a fault, so the Modeler falls back to GetProjects.</summary>
        public bool ProjectsV2 { get; set; } = true;

        /// <summary>Cloud apps by project id; a project without one has no cloud app.</summary>
        public Dictionary<string, CloudApp> CloudApps { get; set; } = new Dictionary<string, CloudApp>();

        public static Settings Load(string path)
        {
            var settings = JsonConvert.DeserializeObject<Settings>(File.ReadAllText(path));
            var baseDirectory = Path.GetDirectoryName(Path.GetFullPath(path));
            settings.DataDirectory = Path.Combine(baseDirectory, settings.DataDirectory);
            settings.AppStoreFolder = Path.Combine(baseDirectory, settings.AppStoreFolder);
            return settings;
        }

        public bool IsUser(string userName, string password)
        {
            string known;
            return userName != null && Users.TryGetValue(userName, out known) && known == password;
        }
    }

    public class CloudApp
    {
        public string Name { get; set; }
        public string Url { get; set; }
        /// <summary>Licensed, Trial or Sandbox.</summary>
        public string AppType { get; set; } = "Sandbox";
        public string LicenseeName { get; set; }
    }
}
