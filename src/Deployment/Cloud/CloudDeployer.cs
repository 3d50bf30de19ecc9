/*
 * Runs a deployment to the Zenranix Cloud from the Modeler GUI. DeployToCloud goes through a fixed
 * chain of checks: saved documents, a versioned Sprintr-hosted project, cloud security emulation,
 * sign-in, the app lookup, the security level or the error list and SSO, and uncommitted changes.
 * It then obtains branch, revision and version settings and asks the cloud service to build a
 * deployment package. Each step that fails returns false before any build request is sent. Cloud
 * service errors from the app lookup, the revision check and the build request all go through
 * HandleCloudServiceException, and a sandbox job is followed by a SandboxDeploymentMonitor.
 */
using System;
using System.ComponentModel;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Runners;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Gui;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.CloudConnector;
using Zenranix.Modeler.VersionControl;

namespace Zenranix.Modeler.Deployment.Cloud
{
  /// <summary>
  /// All collaborators arrive through the constructor; CloudDeployerFactory passes the default
  /// implementations.
  /// </summary>
  class CloudDeployer : ICloudDeployer
  {
    public const string TEAM_SERVER_ERROR_MESSAGE = "You can only deploy Zenranix Team Server projects to the Zenranix Cloud.";

    public const string SUCCESS_MESSAGE = "Successfully started Zenranix Cloud deployment.";

    public const string COMMIT_CHANGES_QUESTION =
      "The project contains changes that have not been committed yet. Do you want to commit these changes before deploying to the cloud?";

    public const string AUTO_COMMIT_MESSAGE = "Automatic commit of changes for sandbox deployment.";

    public const string SANDBOX_WITHOUT_SSO_MESSAGE =
      "You can only deploy to a sandbox if you have the Zenranix AppCloud Services module. This module enables Single Sign-On with the Zenranix Platform. You can download the module by visiting the App Store.";

    private readonly IModelerGui modelerGui;
    private readonly IRunProjectPlugin runProjectPlugin;
    private readonly IDialogs dialogs;
    private readonly ICloudService cloudService;
    private readonly IVersionControlProvider versionControl;
    private readonly IDeployToCloudSettingsProvider settingsProvider;
    private readonly IProcessFactory processFactory;
    private readonly IProcessRunnerFactory processRunnerFactory;

    /// <summary>
    /// Answers to COMMIT_CHANGES_QUESTION; CheckUncommitedChanges treats every answer other than
    /// Cancel or DoNotCommit as a commit.
    /// </summary>
    internal enum CheckUncommitedChangesEnum
    {
      Commit = 0,

      [Description("Do not commit")] DoNotCommit,

      Cancel
    }

    /// <summary>
    /// Answers to the success dialog of a non-sandbox deployment; ShowOnline opens the cloud
    /// portal.
    /// </summary>
    internal enum GoToCloudAnswer
    {
      OK = 0,
      ShowOnline
    }

    /// <summary>
    /// Answers to SANDBOX_WITHOUT_SSO_MESSAGE; VisitAppStore shows the SSO module in the App Store,
    /// and either answer ends the deployment.
    /// </summary>
    internal enum VisitAppStoreAnswer
    {
      OK = 0,

      [Description("Visit App Store")] VisitAppStore
    }

    /// <summary>
    /// Answers to the dialog that appears when the cloud reports that the app does not exist.
    /// </summary>
    enum ChooseCloudNodeAnswer
    {
      [Description("Choose Cloud node")] ChooseCloudNode = 0,

      [UsedImplicitly]
      Cancel
    }

    public CloudDeployer(
      IModelerGui modelerGui, IRunProjectPlugin runProjectPlugin, ICloudService cloudService,
      IVersionControlProvider versionControl, IDeployToCloudSettingsProvider settingsProvider,
      IProcessFactory processFactory, IProcessRunnerFactory processRunnerFactory)
    {
      this.modelerGui = modelerGui;
      this.runProjectPlugin = runProjectPlugin;
      this.dialogs = modelerGui.Dialogs;
      this.cloudService = cloudService;
      this.versionControl = versionControl;
      this.settingsProvider = settingsProvider;
      this.processFactory = processFactory;
      this.processRunnerFactory = processRunnerFactory;
    }

    /// <summary>
    /// Both events start with an empty handler, so their delegates are non-null when
    /// BuildMdaInCloud attaches them to a monitor.
    /// </summary>
    public event Action SandboxDeploymentStarted = () => { };

    public event Action<Result> SandboxDeploymentFinished = r => { };

    /// <summary>
    /// Returns true only after a build request has been sent successfully; false means that a
    /// check, a dialog answer or a cloud call stopped the deployment.
    /// </summary>
    public bool DeployToCloud(IProject project)
    {
      if (!CheckPrerequisites(project))
        return false;
      if (!modelerGui.MxIDConnector.EnsureSignedIn())
        return false;
      // The app is assigned inside the progress callback. The lookup needs the Sprintr project ID
      // taken from the revision location, which CheckPrerequisites has already confirmed is a
      // Sprintr project.
      IApp app = null;
      if (!dialogs.ProgressDo(false, false,
        info => { app = GetAppInfo(info, RevLocationUtil.GetSprintrProject(project.RevLocation).ProjectID); }))
        return false;
      // The app type decides the checks that follow: production security for regular apps, and an
      // empty error list plus SSO for sandboxes. It also decides whether the commit and the
      // settings are handled automatically.
      var isSandbox = app.AppType == AppType.Sandbox;
      if (!isSandbox && project.Security.SecurityLevel != Projects.Security.SecurityLevel.CheckEverything)
      {
        dialogs.Info(GetSecurityLevelErrorMessage(project.Security.SecurityLevel));
        return false;
      }
      if (isSandbox && modelerGui.MainForm.ErrorListControl.HasErrors())
      {
        dialogs.Info("The project cannot be deployed at this time because there are errors. Please solve the errors listed in the Error List window.");
        return false;
      }
      // A sandbox without SSO always stops here, whatever answer the user picks.
      if (isSandbox && !project.Security.IsSsoEnabled)
      {
        var result = dialogs.AskInfo(SANDBOX_WITHOUT_SSO_MESSAGE, VisitAppStoreAnswer.OK);
        if (result == VisitAppStoreAnswer.VisitAppStore)
          modelerGui.MainForm.ShowAppStoreZenranixSsoModule();
        return false;
      }
      // For sandboxes, local changes are committed automatically; for other apps the user is
      // asked. This step runs before GetSettings looks up the latest revision.
      if (!CheckUncommitedChanges(project, isSandbox))
        return false;

      // Regular apps get their settings from a dialog, and sandboxes get settings derived from the
      // latest revision. An empty Option (the dialog was cancelled or the lookup failed) ends the
      // deployment. CheckRevisionForBuildServer is passed in to validate a chosen revision.
      var settings =
        settingsProvider.GetSettings(project, app, !isSandbox, CheckRevisionForBuildServer).ValueOrDefault;
      if (settings == null)
        return false;

      // The branch from the settings replaces the project's line in its revision location for the
      // build request.
      return BuildMdaInCloud(app, project.RevLocation.WithBranch(settings.Branch), settings.Revision,
        settings.NewVersion, settings.Description);
    }

    public static string GetEmulateCloudQuestion()
    {
      return "Emulate cloud security is turned off in the project settings. This may cause your project to behave differently on the cloud than locally. " +
             Environment.NewLine + Environment.NewLine + "Are you sure you wish to continue?";
    }

    public static string GetSecurityLevelErrorMessage(Projects.Security.SecurityLevel securityLevel)
    {
      return string.Format(
        "The security was set to '{0}', security level must be set to 'Production' in order to deploy to the Zenranix Cloud.",
        EnumUtil.GetCaption(securityLevel));
    }

    /// <summary>
    /// Returns false at the first failing check. The emulation question appears only when
    /// EmulateCloudSecurity is off, and declining it stops the deployment.
    /// </summary>
    private bool CheckPrerequisites(IProject project)
    {
      if (!modelerGui.CheckAllDocumentsSaved())
        return false;
      if (!project.IsVersioned || !RevLocationUtil.IsSprintrProject(project.RevLocation))
      {
        dialogs.Info(TEAM_SERVER_ERROR_MESSAGE);
        return false;
      }
      if (!project.Settings.ActiveConfiguration.EmulateCloudSecurity &&
          !dialogs.AskWarning(GetEmulateCloudQuestion()))
        return false;
      return true;
    }

    /// <summary>
    /// On a cloud service error the problem is shown in a dialog, the progress run is marked
    /// cancelled and null is returned.
    /// </summary>
    private IApp GetAppInfo(IProgressInfo info, string projectID)
    {
      info.ReportMessage("Retrieving app info from the Zenranix Cloud...");
      try
      {
        return cloudService.GetApp(projectID);
      }
      catch (CloudServiceException exception)
      {
        HandleCloudServiceException(exception, "requesting information from the Zenranix Cloud");
        info.Cancelled = true;
        return null;
      }
    }

    /// <summary>
    /// The when phrase completes the generic message only. For example, "requesting information
    /// from the Zenranix Cloud" gives "An error occurred while requesting information from the
    /// Zenranix Cloud."
    /// </summary>
    private void HandleCloudServiceException(CloudServiceException exception, string when)
    {
      switch (exception.ErrorType)
      {
        // Authentication errors show the service's own message as details.
        case CloudServiceErrorType.Authentication:
          dialogs.Info("An authentication error occurred while communicating with the Zenranix Cloud.",
            "Error message: " + exception.Message);
          break;

        // Client errors are split by error code; an unlisted code shows the service message with
        // the code as details.
        case CloudServiceErrorType.Client:
          switch (exception.ErrorCode)
          {
            // The app is not yet connected to a cloud node, so the user is offered the cloud
            // portal.
            case "ERR_APP_DOES_NOT_EXIST":
              ShowChooseCloudNodeDialog();
              break;

            case "ERR_ALREADY_DEPLOYING":
              dialogs.Info(
                "The Zenranix Cloud is already deploying this app. Please wait for the current deployment to finish before attempting a new one.");
              break;

            case "ERR_COULD_NOT_START_APP":
              dialogs.Info(
                "The Zenranix Cloud cannot start your app at this time. Please try again later.");
              break;

            default:
              dialogs.Info(exception.Message, "Error code: " + exception.ErrorCode);
              break;
          }
          break;

        // Every other error type uses the caller's when phrase and the full exception text.
        default:
          dialogs.Info(string.Format("An error occurred while {0}.", when), exception.ToString());
          break;
      }
    }

    private void ShowChooseCloudNodeDialog()
    {
      var result = dialogs.AskInfo("To deploy your app you need to connect it to a Zenranix Cloud node.",
        ChooseCloudNodeAnswer.ChooseCloudNode);
      if (result == ChooseCloudNodeAnswer.ChooseCloudNode)
      {
        modelerGui.OpenCloudPortal();
      }
    }

    /// <summary>
    /// Predicate handed to the settings provider for a revision's log entry; true accepts the
    /// revision. Experimental mode and revisions without metadata skip the check. Otherwise the
    /// cloud is asked whether it can build the Modeler version recorded in the metadata, and a
    /// refusal or a cloud error shows a dialog and rejects the revision.
    /// </summary>
    private bool CheckRevisionForBuildServer(RevLogItem logItem)
    {
      if (modelerGui.IncludeExperimentalFeatures)
        return true;
      if (logItem.Metadata == null)
        return true;
      try
      {
        var compatible = Dialogs.ProgressDo("Checking revision...",
          () => cloudService.CanBuildZenranixVersion(logItem.Metadata.ModelerVersion));
        if (!compatible)
        {
          dialogs.Info(string.Format(
            "The selected revision was created with Modeler version {0}, which cannot be built in the Zenranix Cloud. Please use that Modeler version to create the deployment package.",
            logItem.Metadata.ModelerVersion));
          return false;
        }
      }
      catch (CloudServiceException exception)
      {
        HandleCloudServiceException(exception,
          "determining whether the Zenranix Cloud can build the selected revision");
        return false;
      }
      return true;
    }

    /// <summary>
    /// Runs a one-step process whose step stores the build request's job ID in the captured jobID.
    /// A sandbox gets a monitor only when a job ID came back, while other apps get the success
    /// dialog. Returns false only when the process run fails.
    /// </summary>
    private bool BuildMdaInCloud(IApp app, IRevLocation location, long revision, Version newVersion,
      string description)
    {
      var process = processFactory.CreateProcess("Deploy to the Zenranix Cloud");
      string jobID = null;
      process.AddStep("Deploy to the Zenranix Cloud", false,
        info => jobID = DoBuildMdaInCloud(location, revision, newVersion, description, info));
      var success = RunProcess(process);
      if (!success)
        return false;
      if (app.AppType == AppType.Sandbox)
      {
        if (jobID != null)
        {
          var monitor = new SandboxDeploymentMonitor(modelerGui, runProjectPlugin, cloudService, jobID);
          // The monitor receives the handler chains these events hold right now; handlers added to
          // them later do not reach this monitor.
          monitor.SandboxDeploymentStarted += SandboxDeploymentStarted;
          monitor.SandboxDeploymentFinished += SandboxDeploymentFinished;
          monitor.Start();
        }
      }
      else
      {
        ShowGoToCloudDialog(SUCCESS_MESSAGE);
      }
      return true;
    }

    /// <summary>
    /// A ProgressException from the run is reported with its inner exception's message and full
    /// text, and counts as a failure.
    /// </summary>
    private bool RunProcess(IProcess process)
    {
      try
      {
        var runner = processRunnerFactory.Create(process);
        return runner.Run();
      }
      catch (ProgressException exception)
      {
        var innerException = exception.InnerException;
        Dialogs.Error(
          string.Format("An error occurred while deploying to the Zenranix Cloud. Error message: {0}",
            innerException.Message), innerException.ToString());
        return false;
      }
    }

    /// <summary>
    /// Sends the project ID, the branch URL, the revision and the Major, Minor and Build parts of
    /// newVersion; the fourth part is not sent. On a cloud error a dialog is shown, the step is
    /// marked cancelled and null is returned, so no monitor starts.
    /// </summary>
    private string DoBuildMdaInCloud
      (IRevLocation location, long revision, Version newVersion, string description, IProgressInfo info)
    {
      info.ReportMessage("Sending request for deployment to the Zenranix Cloud...");
      try
      {
        return cloudService.BuildDeploymentPackage(RevLocationUtil.GetSprintrProject(location).ProjectID,
          location.Line.RelativeUrl, revision, newVersion.Major, newVersion.Minor, newVersion.Build, description);
      }
      catch (CloudServiceException exception)
      {
        HandleCloudServiceException(exception, "sending a request for deployment to the Zenranix Cloud");
        info.Cancelled = true;
        return null;
      }
    }

    private void ShowGoToCloudDialog(string message)
    {
      var result = dialogs.AskInfo(message, GoToCloudAnswer.OK);
      if (result == GoToCloudAnswer.ShowOnline)
      {
        modelerGui.OpenCloudPortal();
      }
    }

    /// <summary>
    /// Returns true when the deployment may continue, and does nothing when there are no local
    /// changes. With autoCommit (sandboxes), the changes are committed with AUTO_COMMIT_MESSAGE and
    /// the commit result decides.
    /// </summary>
    private bool CheckUncommitedChanges(IProject project, bool autoCommit)
    {
      if (!versionControl.HasLocalChanges(project))
        return true;
      if (autoCommit)
        return versionControl.Commit(project, true, AUTO_COMMIT_MESSAGE);
      var result = dialogs.AskQuestion(COMMIT_CHANGES_QUESTION, CheckUncommitedChangesEnum.Commit);
      switch (result)
      {
        case CheckUncommitedChangesEnum.Cancel:
          return false;

        case CheckUncommitedChangesEnum.DoNotCommit:
          return true;

        // Commit, and any answer not matched above, commits with an empty message; the commit's
        // result decides.
        default:
          return versionControl.Commit(project, false, "");
      }
    }
  }
}
