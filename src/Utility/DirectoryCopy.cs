using System.IO;

namespace Zenranix.Modeler.Utility
{
    public static class DirectoryCopy
    {
        /// <summary>
        /// Copies the directory with all its files and subdirectories into the destination
        /// (made when missing); files that are there already are overwritten.
        /// </summary>
        public static void Copy(string sourceDir, string destinationDir)
        {
            Directory.CreateDirectory(destinationDir);
            foreach (var file in Directory.GetFiles(sourceDir))
                File.Copy(file, Path.Combine(destinationDir, Path.GetFileName(file)), true);
            foreach (var subDir in Directory.GetDirectories(sourceDir))
                Copy(subDir, Path.Combine(destinationDir, Path.GetFileName(subDir)));
        }
    }
}
