using System.Drawing;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsShell
{
    /// <summary>
    /// What the App Store needs from the Modeler: the signed-in account, the service to use, and
    /// the import of downloaded apps into the open project.
    /// </summary>
    public interface IAppStoreContainer
    {
        Result IsAppCompatible(HandlerInfo info);
        Result CanImportApp(HandlerInfo info);
        void ImportApp(HandlerInfo info);
        bool EnsureSignedInToMxID();
        string MxIDUserName { get; }
        string MxIDPassword { get; }
        Rectangle WindowBounds { get; }
        /// <summary>The endpoint configuration name of the App Store service.</summary>
        string ServiceName { get; }
    }
}
