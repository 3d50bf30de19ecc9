/*
 * Holds the compile and run directories and the compile libraries read from the JSON deployment
 * config file. Json.NET builds the object with the constructor before setting the attributed
 * private setters, so the empty defaults remain for any key the file omits.
 */
using System.Collections.Generic;
using System.IO;
using Zenranix.Modeler.Utility;
using Newtonsoft.Json;

namespace Zenranix.Modeler.Deployment
{
    [UsedImplicitly]
    public class DeploymentConfig
    {
        public DeploymentConfig()
        {
            RunDir = "";
            CompileTargetDir = "";
            CompileLibs = new List<string>();
            ProjectBundlesDir = "";
        }

        [JsonProperty("RunDir")]
        public string RunDir { get; private set; }

        [JsonProperty("CompileTargetDir")]
        public string CompileTargetDir { get; private set; }

        [JsonProperty("CompileLibs")]
        public IList<string> CompileLibs { get; private set; }

        [JsonProperty("ProjectBundlesDir")]
        public string ProjectBundlesDir { get; private set; }

        public static DeploymentConfig Read()
        {
            // File.ReadAllText throws if the file is missing or unreadable.
            var contents = File.ReadAllText(Locations.DeploymentConfigFile);
            return JsonConvert.DeserializeObject<DeploymentConfig>(contents);
        }
    }
}
