using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ionic.Zip;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Packages
{
    /// <summary>
    /// Extracts only the chosen entries from a package archive.
    /// </summary>
    public static class PackageExtracter
    {
        public static void Extract(ZipFile zipFile, IEnumerable<string> files, string destinationPath)
        {
            Extract(zipFile, files, destinationPath, fp => Path.Combine(destinationPath, fp));
        }

        public static void Extract(ZipFile zipFile, IEnumerable<string> files, string baseDirectory, Func<string, string> getUpdatedFilePath)
        {
            var filesToExtract = files
                .Select(file => Path.GetFullPath(getUpdatedFilePath(file)))
                .ToList();

            foreach (var zipEntry in zipFile.Entries)
            {
                var entryFullPath = Path.GetFullPath(getUpdatedFilePath(zipEntry.FileName));

                // An entry is written when its full path equals a chosen path or lies below it (so a directory
                // includes everything below it) and the path stays inside baseDirectory, which
                // prevents entries such as "../x" from being written elsewhere.
                if (filesToExtract.Exists(fp => entryFullPath.Equals(fp, StringComparison.OrdinalIgnoreCase)
                        || entryFullPath.StartsWith(fp.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                    && Path.Combine(baseDirectory, entryFullPath).IsInRootPath(baseDirectory))
                {
                    // The parent directory is created for directory entries as well as files; file
                    // entries overwrite existing files.
                    Directory.CreateDirectory(Path.GetDirectoryName(entryFullPath) ?? "");
                    
                    if (!zipEntry.IsDirectory)
                    {
                        using (var fs = new FileStream(entryFullPath, FileMode.Create))
                        {
                            zipEntry.Extract(fs);    
                        }   
                    }
                }
            }
        }
    }
}
