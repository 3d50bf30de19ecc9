using System;

namespace Zenranix.Modeler.Storage
{
    public class StorageException : Exception
    {
        public StorageException(string message)
            : base(message)
        {
        }

        public StorageException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// The file is not a project file at all.
    /// </summary>
    public class StorageFormatException : StorageException
    {
        public StorageFormatException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// The project file lacks its metadata table, or the table has the wrong form.
    /// </summary>
    public class StorageMetadataException : StorageException
    {
        public StorageMetadataException(string message)
            : base(message)
        {
        }
    }
}
