/*
 * Declares opening a project, with an optional Sprintr project that defaults to null, or reopening
 * a recent project by file path.
 */
using Zenranix.Modeler.SprintrConnector;

namespace Zenranix.Modeler.WindowsGui.ProjectManagement
{
    public interface IProjectOpenerUI
    {
        void OpenProject(ISprintrProject sprintrProject = null);
        void OpenRecentProject(string projectFilePath);
    }
}
