using System;
using System.IO;

namespace Zenranix.Modeler.Utility
{
    public static class PathUtil
    {
        /// <summary>
        /// The path with forward slashes, as Java, Ant and the runtime's scripts want it.
        /// </summary>
        public static string ToUnixStyle(this string path)
        {
            return path.Replace('\\', '/');
        }

        /// <summary>
        /// The path relative to the root directory, or null when it does not lie inside it.
        /// </summary>
        public static string ToRelativePath(this string path, string rootDirectory)
        {
            var fullPath = Path.GetFullPath(path);
            var root = Path.GetFullPath(rootDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            if (string.Equals(fullPath, root, StringComparison.OrdinalIgnoreCase))
                return "";
            var prefix = root + Path.DirectorySeparatorChar;
            if (!fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                return null;
            return fullPath.Substring(prefix.Length);
        }

        /// <summary>
        /// Whether the path is the root directory or lies inside it (after ".." and the like are resolved).
        /// </summary>
        public static bool IsInRootPath(this string path, string rootDirectory)
        {
            return ToRelativePath(path, rootDirectory) != null;
        }

        /// <summary>
        /// Whether the path names an existing directory.
        /// </summary>
        public static bool IsDirectory(this string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// Whether the text is a well-formed absolute path: no characters that paths cannot hold,
        /// and a root.
        /// </summary>
        public static bool IsValidPath(this string path)
        {
            if (string.IsNullOrWhiteSpace(path) || path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                return false;
            try
            {
                return Path.IsPathRooted(path) && Path.GetFullPath(path) != null;
            }
            catch (Exception e) when (e is ArgumentException || e is NotSupportedException || e is PathTooLongException)
            {
                return false;
            }
        }
    }
}
