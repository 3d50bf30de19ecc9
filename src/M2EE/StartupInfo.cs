using System.Collections.Generic;

namespace Zenranix.M2EE
{
    /// <summary>
    /// What M2EERuntimeControl.PerformStartup sends to the server before starting the application.
    /// </summary>
    public class StartupInfo
    {
        public StartupInfo(string runtimeDir, int runtimePort, string applicationRootUrl, string deploymentDir)
        {
            RuntimeDir = runtimeDir;
            RuntimePort = runtimePort;
            ApplicationRootUrl = applicationRootUrl;
            DeploymentDir = deploymentDir;
            Configuration = new Dictionary<string, string>();
            Constants = new Dictionary<string, string>();
            AutoSubscribeLogLevel = LogLevel.info;
        }

        public string RuntimeDir { get; private set; }
        public int RuntimePort { get; private set; }

        /// <summary>The runtime port's listen addresses: "*" for all interfaces, empty for 127.0.0.1 only.</summary>
        public string ApplicationRootUrl { get; private set; }

        public string DeploymentDir { get; private set; }

        /// <summary>Whether the user is asked before the database is synchronized with the model.</summary>
        public bool AskToSyncDatabase { get; set; }

        /// <summary>The lowest level of the log lines that the console shows.</summary>
        public LogLevel AutoSubscribeLogLevel { get; set; }

        public bool ShowBrowseBuiltInDatabaseButton { get; set; }

        /// <summary>Password of the application's administrator; null when security is off.</summary>
        public string AdminPassword { get; set; }

        public Dictionary<string, string> Configuration { get; private set; }
        public Dictionary<string, string> Constants { get; private set; }
    }
}
