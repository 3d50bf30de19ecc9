/*
 * Declares starting a new project from an app template or from an app-store app id.
 */
using Zenranix.Modeler.ProjectHandling.AppStore;

namespace Zenranix.Modeler.WindowsGui.ProjectManagement
{
  public interface IProjectCreatorUI
  {
    void NewProject(AppTemplate template);
    void CreateAppStoreProject(string appId);
  }
}
