using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.AppStoreConnector
{
    /// <summary>
    /// The Modeler's side of the App Store: whether an app fits this Modeler and the open project,
    /// and the import of a downloaded app.
    /// </summary>
    public interface IAppStoreAppImporter
    {
        Result IsAppCompatible(HandlerInfo info);
        Result CanImportApp(HandlerInfo info);
        /// <summary>Imports the package at info.FilePath.</summary>
        void ImportApp(HandlerInfo info);
    }
}
