/*
 * Immutable set of id, name, version and description for a widget package; the values are fixed by
 * the constructor.
 */
namespace Zenranix.Modeler.Packages
{
    /// <summary>
    /// Contains the relevant information necessary for installing a widget package.
    /// </summary>
    public class PackageMetadata
    {
        /// <summary>
        /// Shared instance with empty strings, exposed as Empty; its IsEmpty is true.
        /// </summary>
        private static readonly PackageMetadata _empty = new PackageMetadata("", "", "", "");

        public PackageMetadata(string id, string name, string version, string description)
        {
            Id = id;
            Name = name;
            Version = version;
            Description = description;
        }

        public static PackageMetadata Empty { get { return _empty; } }

        public string Id { get; private set; }

        public string Name { get; private set; }

        public string Version { get; private set; }

        public string Description { get; private set; }

        /// <summary>
        /// Only the id decides emptiness, so metadata with a name but a null or empty id still
        /// counts as empty.
        /// </summary>
        public bool IsEmpty { get { return string.IsNullOrEmpty(Id); } }
    }
}
