/*
 * Watches a cloud build job for a sandbox deployment and reports the outcome through two events.
 * Start raises SandboxDeploymentStarted, listens for project close and run mode changes, and polls
 * the job on a background worker. Either of those handlers sets the aborted flag, which ends the
 * polling loop and suppresses the success report. The handlers are detached again in the last
 * callback passed to BackgroundUtil.Do.
 */
using System;
using System.Threading;
using Zenranix.Modeler.CloudConnector;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Runners;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Deployment.Cloud
{
    internal class SandboxDeploymentMonitor
    {
        /// <summary>
        /// Milliseconds between status requests, so after an abort the loop may still wait up to 3
        /// seconds before it stops.
        /// </summary>
        private const int GET_BUILD_JOB_STATUS_POLLING_INTERVAL = 3000;
        private readonly IModelerGui modelerGui;
        private readonly IRunProjectPlugin runProjectPlugin;
        private readonly ICloudService cloudService;
        private readonly string jobID;
        private bool aborted;

        public event Action SandboxDeploymentStarted;
        public event Action<Result> SandboxDeploymentFinished;

        public SandboxDeploymentMonitor(IModelerGui modelerGui, IRunProjectPlugin runProjectPlugin,
                                        ICloudService cloudService, string jobID)
        {
            this.modelerGui = modelerGui;
            this.runProjectPlugin = runProjectPlugin;
            this.cloudService = cloudService;
            this.jobID = jobID;
        }

        public void Start()
        {
            if (SandboxDeploymentStarted != null)
                SandboxDeploymentStarted();

            modelerGui.ProjectClosed += ModelerGuiOnProjectClosed;
            runProjectPlugin.RunModeChanged += RunProjectPluginOnRunModeChanged;

            BackgroundUtil.Do(() =>
                              {
                                  PollCloud();
                                  return true;
                              },
                              v =>
                              {
                                  // A poll that ended because of an abort returns normally, so
                                  // this flag check keeps it from being reported as success; no
                                  // finished event is raised then.
                                  if(!aborted && SandboxDeploymentFinished != null)
                                      SandboxDeploymentFinished(Result.Success());
                              },
                              e =>
                                  {
                                      var message = "Whoops, something went wrong while deploying your app to the sandbox.";

                                      // Exceptions of type CloudServiceException get the
                                      // communication message and any other exception gets the
                                      // generic one. This path does not look at the aborted flag.
                                      if(e is CloudServiceException)
                                          message = "There was a problem communicating with the cloud.";

                                      if(SandboxDeploymentFinished != null)
                                          SandboxDeploymentFinished(Result.Failure(message));
                                  },
                              () =>
                                  {
                                      modelerGui.ProjectClosed -= ModelerGuiOnProjectClosed;
                                      runProjectPlugin.RunModeChanged -= RunProjectPluginOnRunModeChanged;
                                  });
        }

        private void RunProjectPluginOnRunModeChanged(Runners.ProjectRunMode projectRunMode)
        {
            // Switching to any run mode other than Sandbox ends the monitoring.
            if (projectRunMode != Runners.ProjectRunMode.Sandbox)
                Abort();
        }

        private void ModelerGuiOnProjectClosed(IProject project, bool b)
        {
            Abort();
        }

        private void Abort()
        {
            aborted = true;
        }

        private void PollCloud()
        {
            while (!aborted)
            {
                IBuildJob job = cloudService.GetBuildJobStatus(jobID);

                // Only Finished and Failed end the loop; any other status keeps polling.
                switch (job.Status)
                {
                    case(BuildJobStatus.Finished):
                        return;
                    case(BuildJobStatus.Failed):
                        // Throwing carries the job's failure reason into the error callback, which
                        // reports one of its two fixed messages rather than that reason.
                        throw new CloudDeploymentException(job.ReasonForFailure);
                }

                Thread.Sleep(GET_BUILD_JOB_STATUS_POLLING_INTERVAL);
            }
        }
    }
}
