namespace Zenranix.Modeler.Storage
{
    /// <summary>
    /// When and where a model property is kept. RetentionInfo says which of these are written to
    /// the project file, which are only read from it and which go only to the runtime model.
    /// </summary>
    public enum RetentionType
    {
        Default,
        All, Always, Both, Cache, Calculated, Code, Contained, ContainerOnly, Containment, Contains,
        ContainsReferences, CurrentVersion, DbStorageAndLoadFully, Delayed, Descendants, DesignTime,
        DevelopmentOnly, DisplayNameOnly, Document, Eager, Editable, Element, Essential, Exposed, Full,
        Get, GetSet, Getter, Hidden, Identity, IfNotDefault, Ignore, Inline, Internal, Keep, Legacy,
        LinkToMissing, LoadOnly, Local, LocalDb, Many, Md5, Md5Only, Model, ModelAndClient,
        ModelAndDatabase, ModelCache, ModelOnly, ModelerOnly, Modifiable, Mprj, MxId, Namespace, Never,
        Normal, NotDesigned, Object, Old, OnDemand, OnlyRead, Outgoing, OwnMembers, Persistable,
        Persistent, ReadOnlyCache, Recycle, Reference, ReferenceToXas, Required, Retained, Runtime,
        RuntimeInterface, RuntimeOnly, SaveAlways, Security, SelfContained, Serialize, Sprintr,
        StoreAndKeepReference, String, Transient, Unknown, UnlessDefault, UserData, Volatile, WriteOnly,
        webServicePublished
    }

    /// <summary>
    /// The meaning of the retention types for storage.
    /// </summary>
    public static class RetentionInfo
    {
        /// <summary>
        /// Kept nowhere: derived on the fly or only in memory.
        /// </summary>
        public static bool IsDerived(RetentionType type)
        {
            switch (type)
            {
                case RetentionType.Never:
                case RetentionType.Transient:
                case RetentionType.Calculated:
                case RetentionType.Ignore:
                case RetentionType.ReadOnlyCache:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Only in the runtime model, never in the project file: views that the runtime reads and
        /// the program never sets. (Runtime values go to the runtime model and, where the program
        /// sets them, to the project file too; see IsKeptAt.)
        /// </summary>
        public static bool IsRuntimeOnly(RetentionType type)
        {
            switch (type)
            {
                case RetentionType.RuntimeOnly:
                case RetentionType.Internal:
                case RetentionType.Outgoing:
                case RetentionType.ModelCache:
                case RetentionType.Get:
                case RetentionType.Getter:
                case RetentionType.WriteOnly:
                case RetentionType.Md5Only:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Read from older project files but no longer written.
        /// </summary>
        public static bool IsLoadOnly(RetentionType type)
        {
            switch (type)
            {
                case RetentionType.LoadOnly:
                case RetentionType.Old:
                case RetentionType.Legacy:
                case RetentionType.Recycle:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Kept in the project file only, not passed to the runtime.
        /// </summary>
        public static bool IsDesignOnly(RetentionType type)
        {
            switch (type)
            {
                case RetentionType.ModelOnly:
                case RetentionType.ModelerOnly:
                case RetentionType.DesignTime:
                case RetentionType.DevelopmentOnly:
                case RetentionType.Local:
                case RetentionType.LocalDb:
                case RetentionType.UserData:
                case RetentionType.NotDesigned:
                case RetentionType.OnlyRead:
                    return true;
                default:
                    return IsLoadOnly(type);
            }
        }

        /// <summary>
        /// settable: the program can set the property (a Runtime property without a setter is a
        /// view for the runtime model only).
        /// </summary>
        public static bool IsKeptAt(RetentionType type, StorageMoment moment, bool settable)
        {
            if (IsDerived(type))
                return false;
            switch (moment)
            {
                case StorageMoment.Design:
                    return !IsRuntimeOnly(type) && (type != RetentionType.Runtime || settable);
                default:
                    return !IsDesignOnly(type);
            }
        }
    }

    /// <summary>
    /// How a property value is kept: by default an object inside the owner; with any other
    /// storage type a reference to an object held elsewhere.
    /// </summary>
    public enum StorageType
    {
        Default,
        /// <summary>Kept by reference (an association's parent and child entities).</summary>
        Embedded,
        /// <summary>The value is kept by the GUID of the object it refers to.</summary>
        Guid,
        List,
        /// <summary>Kept by reference to an object elsewhere in the model.</summary>
        Internal,
        Pointer,
        /// <summary>A reference recalled after loading.</summary>
        Recall
    }

    [System.Flags]
    public enum StoragePropertyType
    {
        /// <summary>Written and read.</summary>
        Normal = 1,
        /// <summary>Only read from older files.</summary>
        LoadOnlyProperty = 2,
        /// <summary>Not kept; computed from other properties.</summary>
        Derived = 4,
        Persistent = Normal | LoadOnlyProperty,
        Stored = Normal,
        All = Normal | LoadOnlyProperty | Derived,
        Any = All
    }

    /// <summary>
    /// The moment the model is read: in the modeler (Design), exported to the runtime (Runtime) or
    /// when the runtime starts (Startup).
    /// </summary>
    public enum StorageMoment
    {
        Design,
        Runtime,
        Startup
    }

    public enum TreeConflictType
    {
        None,
        LocallyChangedInRepositoryDeleted,
        LocallyDeletedInRepositoryChanged,
        IncomingDeleted,
        OutgoingDeleted,
        LocallyMovedInRepositoryMoved,
        LocallyDeletedInRepositoryChangedInside,
        LocallyChangedInsideInRepositoryDeleted
    }
}
