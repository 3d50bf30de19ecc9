namespace Zenranix.Modeler.Projects.ProjectExplorers
{
    /// <summary>
    /// Represents an object (any object, not just a module - to avoid type specification in object editor) that may come from the appstore
    /// </summary>
    public interface IFromAppstore : IHasContext
    {
        /// <summary>
        /// Defines if this object comes primarily from the connected appstore app. Value is stored,
        /// so it can remain even if the connection to the appstore is diminished.
        /// </summary>
        bool FromAppStore { get; set; }

        /// <summary>
        /// Guid in store
        /// need to uniquely identify module in app store
        /// </summary>
        string AppStoreGuid { get; set; }

        /// <summary>
        /// currently used app store version
        /// this is guid used
        /// </summary>
        string AppStoreVersionGuid { get; set; }

        /// <summary>
        /// currently used app store version shown to the user, for defining if version is outdated
        /// </summary>
        string AppStoreVersion { get; set; }
    }
}
