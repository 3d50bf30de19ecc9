/*
 * Describes one module package: the module's name, the project file inside the archive and the
 * relative paths of the files to extract. Outside the assembly these paths can only be read, and
 * they can only be added after construction.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Packages
{
	public class ModelerPackage : Package
	{
		public const string PROJECT_EXTENSION = "mpr";
		public const string DEFAULT_PROJECT_NAME = "project";

		readonly List<string> filePaths;

		internal ModelerPackage(string packageFilePath, string moduleName, string projectFilePath) : base(packageFilePath, PackageMetadata.Empty)
		{
			ModuleName = moduleName;
			ProjectFilePath = projectFilePath;
			filePaths = new List<string>();
		}

		public string ModuleName { get; private set; }

		public string ProjectFilePath { get; private set; }

		public ReadOnlyList<string> FilePaths
		{
			get { return filePaths.ReadOnly(); }
		}

		internal void AddFilePath(string filePath)
		{
			filePaths.Add(filePath);
		}

		/// <summary>
		/// Appends the project extension to the name, so "project" gives "project.mpr".
		/// </summary>
		public static string GetProjectPath(string projectName)
		{
			return string.Format("{0}.{1}", projectName, PROJECT_EXTENSION);
		}
	}
}
