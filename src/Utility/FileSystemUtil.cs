using System.IO;

namespace Zenranix.Modeler.Utility
{
    public static class FileSystemUtil
    {
        /// <summary>
        /// Deletes a file, or a directory with everything in it; read-only files (such as those of a
        /// working copy) are deleted too. What does not exist is left alone.
        /// </summary>
        public static void DeleteFileSystemInfo(FileSystemInfo info)
        {
            info.Refresh();
            if (!info.Exists)
                return;

            var directory = info as DirectoryInfo;
            if (directory != null)
            {
                foreach (var child in directory.GetFileSystemInfos())
                    DeleteFileSystemInfo(child);
            }

            info.Attributes = FileAttributes.Normal;
            info.Delete();
        }

        /// <summary>
        /// Creates an empty file (and its directory) when there is none at the path.
        /// </summary>
        public static void EnsureFileExists(string path)
        {
            if (File.Exists(path))
                return;
            var directory = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);
            File.Create(path).Dispose();
        }

        /// <summary>
        /// Whether the text can be the name of a file: not empty, not only spaces and without
        /// characters that file names cannot hold.
        /// </summary>
        public static bool IsValidFileName(this string name)
        {
            return !string.IsNullOrWhiteSpace(name)
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && name.IndexOfAny(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) < 0;
        }
    }
}
