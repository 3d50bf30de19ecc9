/*
 * Immutable bundle of the options for one deployment, filled once through the constructor.
 * RunFilesGenerator reads the config, the Java executable path and the userlib and legacy runtime
 * library flags from it.
 */
namespace Zenranix.Modeler.Deployment
{
    public class DeploymentSettings
    {
        /// <summary>
        /// Every property has a private setter, so changing any option needs a new instance.
        /// </summary>
        public DeploymentSettings(DeploymentMode mode, DeploymentConfig config, string javaHomeDir, string javaExePath, bool includeUserlibs, bool useLegacyRuntimeLib, string mdaFilePath, bool updateRunningProject, bool isConsoleMode)
        {
            Mode = mode;
            Config = config;
            JavaHomeDir = javaHomeDir;
            JavaExePath = javaExePath;
            IncludeUserlibs = includeUserlibs;
            UseLegacyRuntimeLib = useLegacyRuntimeLib;
            MdaFilePath = mdaFilePath;
            UpdateRunningProject = updateRunningProject;
            IsConsoleMode = isConsoleMode;
        }

        public DeploymentMode Mode { get; private set; }
        public DeploymentConfig Config { get; private set; }
        public string JavaHomeDir { get; private set; }
        public string JavaExePath { get; private set; }
        public bool IncludeUserlibs { get; private set; }
        public bool UseLegacyRuntimeLib { get; private set; }
        public string MdaFilePath { get; private set; }
        public bool UpdateRunningProject { get; private set; }
        public bool IsConsoleMode { get; private set; }
    }
}
