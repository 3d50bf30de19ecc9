/*
 * Tracks whether the open project runs locally or in a sandbox, using cloud information fetched in
 * the background for that project. Opening a project or signing in resets the mode to local and
 * starts retrieval. When retrieval finishes, the callback switches to sandbox only if the app is a
 * sandbox app and the project has SSO enabled. Closing a project resets the mode and drops the
 * cloud info.
 */
using System;
using System.ComponentModel.Composition;
using Zenranix.Modeler.CloudConnector;
using Zenranix.Modeler.Plugins.Gui;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Runners
{
  [Export(typeof(IGuiPlugin))]
  public class RunProjectPlugin : GuiPluginBase<RunProjectPlugin>, IRunProjectPlugin
  {
    private ProjectRunMode activeRunMode;
    private ProjectCloudInfo cloudInfo;

    public event Action<ProjectRunMode> RunModeChanged;

    public ProjectRunMode ActiveRunMode
    {
      get { return activeRunMode; }
      set
      {
        activeRunMode = value;
        // The event fires on every assignment, even when the new mode equals the old one.
        if (RunModeChanged != null)
          RunModeChanged(activeRunMode);
      }
    }

    public bool IsSandbox
    {
      get
      {
        return cloudInfo.Apply(ci => ci.App.Apply(a => a.AppType == AppType.Sandbox));
      }
    }

    public string AppUrl
    {
      get
      {
        return cloudInfo.Apply(ci => ci.App.Apply(a => a.Url));
      }
    }

    protected override void Init()
    {
      ModelerGui.ProjectOpened += RetrieveCloudInfo;
      ModelerGui.ProjectClosed += ModelerGuiOnProjectClosed;
      // Signing in re-runs retrieval for the project that is open, if any, so the cloud info is
      // fetched again after sign-in.
      ModelerGui.MxIDConnector.UserSignedIn += delegate
      {
        var project = ModelerGui.Project;
        if (project != null)
          RetrieveCloudInfo(project);
      };
    }

    private void RetrieveCloudInfo(Core.IProject project)
    {
      // The mode is reset before the background call so that the previous project's mode is not
      // kept while retrieval runs.
      ActiveRunMode = ProjectRunMode.Locally;

      // Each call replaces the previous instance; a late callback from an earlier retrieval is
      // still ignored by the project check below.
      cloudInfo = new ProjectCloudInfo(ModelerGui.MxIDConnector, ModelerGui.CloudService, new BackgroundUtilAdapter(), project);
      cloudInfo.BeginRetrieveApp(delegate
      {
        // Only update if still in the same project
        if (ModelerGui.Project != project)
          return;

        // Sandbox mode is chosen only for a sandbox app with SSO enabled in project security.
        ActiveRunMode = IsSandbox && project.Security.IsSsoEnabled ? ProjectRunMode.Sandbox : ProjectRunMode.Locally;
        ModelerGui.UpdateForActiveTab(false);
      });
    }

    private void ModelerGuiOnProjectClosed(Core.IProject project, bool isModelerClosing)
    {
      ActiveRunMode = ProjectRunMode.Locally;
      // Cleared so that IsSandbox and AppUrl no longer reflect the closed project.
      cloudInfo = null;
    }
  }
}
