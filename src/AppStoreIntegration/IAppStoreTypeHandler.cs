/*
 * Handler contract: each handler names one AppType and is invoked with a project and HandlerInfo.
 */
namespace Zenranix.Modeler.AppStoreIntegration
{
    using Zenranix.Modeler.Core;
    using Zenranix.Modeler.WindowsShell;

    public interface IAppStoreTypeHandler
    {
        AppType HandledType { get; }

        bool Handle(IProject project, HandlerInfo info);
    }
}
