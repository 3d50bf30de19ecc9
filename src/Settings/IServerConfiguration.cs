/*
 * A server configuration model object tied to a project. It holds a name, the application root
 * URL, runtime and admin ports with local-only flags, the Java heap size and extra JVM parameters.
 * It also holds the database type, URL, name and credentials, plus custom settings and constant
 * values in undo-aware lists. CollectUsages and Check let it take part in usage collection and
 * problem checks.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Settings
{
    /// <summary>
    /// Pushing back logic as much as possible to the base implementations is preferable,
    /// therefore only 'data-like' properties here.
    /// </summary>
    [ModelInterface("Settings", "ServerConfiguration")]
    public interface IServerConfiguration : IDocumentObject, IHasContext
    {
        string Name { get; set; }

        string ApplicationRootUrl { get; set; }

        bool RuntimePortOnlyLocal { get; set; }

        bool AdminPortOnlyLocal { get; set; }

        /// <summary>
        /// Port numbers are plain ints; this interface sets no range for them or for
        /// AdminPortNumber.
        /// </summary>
        int RuntimePortNumber { get; set; }

        int AdminPortNumber { get; set; }

        int MaxJavaHeapSize { get; set; }

        bool EmulateCloudSecurity { get; set; }

        string ExtraJvmParameters { get; set; }

        DatabaseType DatabaseType { get; set; }

        string DatabaseUrl { get; set; }

        string DatabaseName { get; set; }

        bool DatabaseUseIntegratedSecurity { get; set; }

        string DatabaseUserName { get; set; }

        string DatabasePassword { get; set; }

        UndoAwareList<CustomSetting> CustomSettings { get; }

        UndoAwareList<ConstantValue> ConstantValues { get; }

        void CollectUsages(Usages usages);

        void Check(Problems problems);
    }
}
