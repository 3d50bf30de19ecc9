using System.Collections.Generic;
using System.IO;

namespace Zenranix.Modeler.Main.FileSystems
{
    /// <summary>
    /// Marks a project file as open in this instance of the Modeler: a lock file next to it
    /// ("(project file).lock") is held open and locked until the lock is released, which removes it.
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
            var key = Path.GetFullPath(filePath);
            if (locks.ContainsKey(key))
                return false;

            FileStream stream;
            try
            {
                stream = new FileStream(key + LOCK_FILE_EXTENSION, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                return false;
            }
            catch (System.UnauthorizedAccessException)
            {
                return false;
            }

            try
            {
                // Where the sharing mode does not keep other processes out (Mono on Linux), the
                // record lock does.
                stream.Lock(0, 1);
            }
            catch (IOException)
            {
                stream.Dispose();
                return false;
            }

            locks.Add(key, stream);
            return true;
        }

        /// <summary>
        /// Gives the lock of the file back and removes the lock file; nothing happens when this
        /// instance does not hold it.
        /// </summary>
        public static void ReleaseLock(string filePath)
        {
            var key = Path.GetFullPath(filePath);
            FileStream stream;
            if (!locks.TryGetValue(key, out stream))
                return;
            locks.Remove(key);
            stream.Unlock(0, 1);
            stream.Dispose();
            File.Delete(key + LOCK_FILE_EXTENSION);
        }
    }
}
