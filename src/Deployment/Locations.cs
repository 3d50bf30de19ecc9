/*
 * Resolves file system locations for the modeler: install-level files and folders hang off the
 * parent of the modeler directory, while project-level folders hang off the project directory.
 * Methods taking relativeToProjectDir return either a bare folder name relative to the project or
 * a full path, and the module Java path builds on the project Java source path.
 */
using System.IO;
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.Deployment
{
	public static class Locations
	{
		public const string JAVA_SOURCE_DIRECTORY_NAME = "javasource";
        public const string USER_LIB_DIRECTORY_NAME = "userlib";
        public const string RESOURCES_DIRECTORY_NAME = "resources";
        public const string DEPLOYMENT_DIRECTORY_NAME = "deployment";
        public const string MODEL_DIRECTORY_NAME = "model";
        public const string LIB_DIRECTORY_NAME = "lib";
        public const string DATA_DIRECTORY_NAME = "data";
        public const string TMP_DIRECTORY_NAME = "tmp";
        public const string RUN_DIRECTORY_NAME = "run";
        public const string LOG_DIRECTORY_NAME = "log";

        /// <summary>
        /// Parent of ModelerCore.ModelerDirectory, passed through ToUnixStyle; for a modeler
        /// directory ending in "Z/modeler" this is the "Z" folder, and the deployment template then
        /// sits at "Z/modeler/deployment.mxz".
        /// </summary>
        public static string ZenranixInstallDir
        {
            get { return Directory.GetParent(ModelerCore.ModelerDirectory).FullName.ToUnixStyle(); }
        }

        public static string DeploymentTemplateFile
		{
			get { return Path.Combine(ZenranixInstallDir, "modeler", "deployment.mxz"); }
		}

		public static string DeploymentConfigFile
		{
			get { return Path.Combine(ZenranixInstallDir, "modeler", "deployconfig.json"); }
		}

		public static string RuntimeDir
		{
			get { return Path.Combine(ZenranixInstallDir, "runtime"); }
		}

		public static string AntDir
		{
			get { return Path.Combine(ZenranixInstallDir, "ant"); }
		}

	    public static string GetProjectDirectory(IProject project)
	    {
	        return project.ProjectDir;
	    }

        /// <summary>
        /// Placed under the project's DeploymentDir rather than the project directory, and has no
        /// relative variant.
        /// </summary>
        public static string GetProjectBundlePath([NotNullAttribute] IProject project, string bundleFileName)
	    {
	        return Path.Combine(project.DeploymentDir, MODEL_DIRECTORY_NAME, "bundles", bundleFileName);
	    }

	    public static string GetJavaSourceDirectory([NotNullAttribute] IProject project, bool relativeToProjectDir)
		{
			// Combining with an empty string leaves just the folder name, so true gives
			// "javasource" and false gives the project directory joined with it.
			return Path.Combine(relativeToProjectDir ? "" : GetProjectDirectory(project), JAVA_SOURCE_DIRECTORY_NAME);
		}

		public static string GetJavaHomeDir(IModelerGui modelerGui)
		{
			// Returned as stored in the settings, without checking that a JDK exists there.
			return modelerGui.Settings.JdkLocation;
		}

		public static string GetJavaExePath(IModelerGui modelerGui)
		{
		    // Points at javaw.exe, the console-less Windows launcher, under the configured JDK; elsewhere
		    // at its java launcher.
		    return Path.Combine(GetJavaHomeDir(modelerGui), "bin", Path.DirectorySeparatorChar == '\\' ? "javaw.exe" : "java");
		}

		public static string GetModuleJavaDirectory([NotNullAttribute] IModule module, bool relativeToProjectDir)
		{
			// Uses the module's container project and the lower-cased module name, so module
			// "OrderEntry" maps to "javasource" joined with "orderentry" when relative.
			return Path.Combine(GetJavaSourceDirectory(module.Container, relativeToProjectDir), module.Name.ToLowerInvariant());
		}

		public static string GetResourcesDirectory([NotNullAttribute] IProject project, bool relativeToProjectDir)
		{
			return Path.Combine(relativeToProjectDir ? "" : GetProjectDirectory(project), RESOURCES_DIRECTORY_NAME);
		}

        public static string GetUserLibDirectory([NotNullAttribute] IProject project, bool relativeToProjectDir)
        {
            return Path.Combine(relativeToProjectDir ? "" : GetProjectDirectory(project), USER_LIB_DIRECTORY_NAME);
        }

        public static string GetLegacyRuntimeLibDirectory()
        {
            return Path.Combine(ZenranixInstallDir, "compatibility", "legacyRuntimeLibraries");
        }
	}
}
