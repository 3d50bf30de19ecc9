/*
 * Pairs a file's source location with its location inside an archive; each is kept as a base path
 * plus a file name and joined on request.
 */
using System.IO;

namespace Zenranix.Modeler.Packages
{
	public class PackageDirective
	{
		private string SourceBasePath { get; set; }
		private string SourceFileName { get; set; }
		private string ArchiveBasePath { get; set; }
		private string ArchiveFileName { get; set; }

		public PackageDirective(string sourceBasePath, string sourceFileName, string archiveBasePath, string archiveFileName)
		{
			this.SourceBasePath = sourceBasePath;
			this.SourceFileName = sourceFileName;
			this.ArchiveBasePath = archiveBasePath;
			this.ArchiveFileName = archiveFileName;
		}

		public string GetSourceAbsolutePath()
		{
			// With Path.Combine, a rooted file name replaces the base path instead of being
			// appended to it.
			return Path.Combine(SourceBasePath, SourceFileName);
		}

		public string GetArchiveAbsolutePath()
		{
			return Path.Combine(ArchiveBasePath, ArchiveFileName);
		}

	}
}
