using System.Collections.Generic;
using Zenranix.Modeler.MxIDConnector;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.VersionControl;

namespace Zenranix.Modeler.WindowsShell
{
    /// <summary>
    /// What the shell (start page, Get Started and App Store tabs) needs from the modeler: its
    /// connectors, settings and project actions. Main.WindowsShellContainer implements it over
    /// ModelerGui.
    /// </summary>
    public interface IWindowsShellContainer
    {
        IMxIDConnector MxID { get; }
        ISprintrConnector SprintrConnector { get; }
        IAppStoreContainer AppStoreContainer { get; }
        string AppStoreServiceName { get; }
        string LastSelectedAppId { get; set; }
        bool ShowGetStarted { get; set; }

        void NewProject();
        void OpenProject();
        void OpenProject(ISprintrProject sprintrProject);
        IEnumerable<string> GetRecentProjects();
        void OpenRecentProject(string projectFilePath);

        void SetStatusText(string text);
        IRevLocation GetRevLocation(string projectFilePath);

        void ShowAppStore(PrivacyType privacyType);
        void ShowAppStore(MxSubcategory subCategory = null, PrivacyType privacyType = PrivacyType.Unspecified);
        void ShowAppStoreApp(string appId);
        void DownloadExampleApp(string appId);

        string GetModelerVersion();
        Result CheckProjectVersion(string version);
        string GetAppStoreServiceName();
    }
}
