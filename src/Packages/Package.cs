/*
 * Base type for packages, holding the archive path and its metadata, both fixed at construction.
 * The constants give the package and component file extensions and fixed names used for files
 * inside packages.
 */
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Packages
{
	public abstract class Package
	{
		public const string COMPONENT_API_EXTENSION = "mci";
		public const string PACKAGE_EXTENSION = "mpk";
		public const string PACKAGE_XML_FILE_NAME = "package.xml";
		public const string JAVA_SOURCE_FILE_NAME = "source.java";

		protected Package(string packageFilePath, PackageMetadata metadata)
		{
			PackageFilePath = packageFilePath;
			Metadata = metadata;
		}

		public string PackageFilePath { get; private set; }

		public PackageMetadata Metadata { get; private set; }
	}
}
