using System;

namespace Zenranix.Modeler.Storage
{
    /// <summary>
    /// An object that is kept in the project file. Its stored properties carry
    /// [ModelProperty]; its class carries [ModelClass].
    /// </summary>
    public interface IStorageObject
    {
        Guid ID { get; set; }

        string DebuggerDisplay { get; }
    }
}
