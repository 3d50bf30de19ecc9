using System;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsShell
{
    /// <summary>The signed-in user's cloud apps, kept in step with sign-in and sign-out.</summary>
    public interface ICloudConnector
    {
        ReadOnlyList<IAppInfo> Apps { get; }

        event Action AppsChanged;
    }
}
