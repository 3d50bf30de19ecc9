using System;
using System.ComponentModel;

namespace Zenranix.Modeler.Storage
{
    /// <summary>
    /// Base for stored objects: an ID, and the hooks the storage calls while loading.
    /// </summary>
    public abstract class StorageObject : IStorageObject
    {
        protected StorageObject()
            : this(Guid.NewGuid())
        {
        }

        protected StorageObject(Guid id)
        {
            ID = id;
        }

        [Browsable(false)]
        public Guid ID { get; set; }

        [Browsable(false)]
        public virtual string DebuggerDisplay
        {
            get { return GetType().Name + " " + ID; }
        }

        /// <summary>
        /// Called by the storage after the object and everything below it is loaded. Returns true
        /// if the object changed its own data, so it must be saved again.
        /// </summary>
        protected virtual bool Convert()
        {
            return false;
        }

        internal bool DoConvert()
        {
            return Convert();
        }

        /// <summary>
        /// The ID this object gets when IDs are made deterministic (DeterministicIDFixer): by
        /// default it is derived from the container's ID, the context, the property it is kept in,
        /// its type and its position in that property.
        /// </summary>
        public virtual Guid GetDeterministicID(Guid containerID, string context, string propertyName, string childTypeName, int index)
        {
            return GuidUtil.Create(containerID, context + "/" + propertyName + "/" + childTypeName + "/" + index);
        }

        public override string ToString()
        {
            return DebuggerDisplay;
        }
    }
}
