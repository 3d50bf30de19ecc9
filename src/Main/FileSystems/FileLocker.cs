using System.Collections.Generic;
using System.IO;

namespace Zenranix.Modeler.Main.FileSystems
{
    /// <summary>
    /// Marks a project file as open in this instance of the Modeler: a lock file next to it
    /// ("(project file).lock") is held open without sharing until the lock is released.
    /// </summary>
    public static class FileLocker
    {
        private const string LOCK_FILE_EXTENSION = ".lock";

        private static readonly Dictionary<string, FileStream> locks = new Dictionary<string, FileStream>();

        /// <summary>
        /// Takes the lock of the file; false when it is held already (by this or another instance)
        /// or cannot be taken.
        /// </summary>
        public static bool AcquireLock(string filePath)
        {
            var key = Key(filePath);
            if (locks.ContainsKey(key))
                return false;
            try
            {
                var stream = new FileStream(key + LOCK_FILE_EXTENSION, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None, 1, FileOptions.DeleteOnClose);
                locks.Add(key, stream);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (System.UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Gives the lock of the file back (which removes the lock file); nothing happens when this
        /// instance does not hold it.
        /// </summary>
        public static void ReleaseLock(string filePath)
        {
            var key = Key(filePath);
            FileStream stream;
            if (!locks.TryGetValue(key, out stream))
                return;
            locks.Remove(key);
            stream.Dispose();
        }

        private static string Key(string filePath)
        {
            return Path.GetFullPath(filePath);
        }
    }
}
