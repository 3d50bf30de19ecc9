/*
 * Assembles the steps of a deployment process for four modes: clean, deploy, run and package.
 * Every mode adds the Init and CheckPrerequisites phases; clean stops after the Clean phase,
 * deploy and run go on through BeforeBuild, Build and a model export, and package adds Package and
 * AfterPackage after that. Each phase is one process step that runs every registered deployment
 * worker in turn with the shared settings, stopping early on cancellation.
 */
using System;
using System.IO;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Main.FileSystems;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.VersionControl;
using Newtonsoft.Json.Linq;

namespace Zenranix.Modeler.Deployment
{
   public class DeploymentProcessBuilder : IDeploymentProcessBuilder
   {
      private readonly IProject project;
      private readonly string javaHomeDir;
      private readonly string javaExePath;
      private readonly bool updateRunningProject;

      public DeploymentProcessBuilder(IProject project, string javaHomeDir, string javaExePath, bool updateRunningProject = false)
      {
         Validate.ArgumentNotNull(project, "project");

         this.project = project;
         this.javaHomeDir = javaHomeDir;
         this.javaExePath = javaExePath;
         this.updateRunningProject = updateRunningProject;
      }

      public void AddCleanSteps(IProcess process)
      {
         AddBuildSteps(process, DeploymentMode.Clean);
      }

      public void AddDeploySteps(IProcess process)
      {
         AddBuildSteps(process, DeploymentMode.Deploy);
      }

      public void AddRunSteps(IProcess process)
      {
         AddBuildSteps(process, DeploymentMode.Run);
      }

      public void AddPackageSteps(IProcess process, string mdaFilePath)
      {
         AddBuildSteps(process, DeploymentMode.Package, mdaFilePath);
      }

      private void AddBuildSteps(IProcess process, DeploymentMode mode, string mdaFilePath = "")
      {
         var config = DeploymentConfig.Read();
         var settings = new DeploymentSettings(mode, config, javaHomeDir, javaExePath, true, false, mdaFilePath,
            updateRunningProject, ModelerGui.Instance == null);

         // The current time in ticks becomes the deployment ID, giving each build a fresh value.
         project.DeploymentID = DateTime.Now.Ticks;

         if (ModelerGui.Instance != null)
         {
            // With a GUI, the name comes from the project linked to the revision location, with
            // null and then project.Name passed to Apply as the fallback values.
            var sprintrProject = ObjectUtil.Apply(project.RevLocation, location => RevLocationUtil.GetSprintrProject(location), (ISprintrProject)null);
            project.SprintrProjectName = ObjectUtil.Apply(sprintrProject, sp => sp.Name, project.Name);
         }

         // Cleaning and updating a running project skip the file system synchronisation step;
         // other modes synchronise the project first.
         if (!updateRunningProject && mode != DeploymentMode.Clean)
         {
            PluginBase<FileSystemPluginRegistry>.Instance.AddSynchronizeStep(process, () => project, true);
         }

         AddBuildStepsForPhase(DeploymentPhase.Init, process, settings);
         AddBuildStepsForPhase(DeploymentPhase.CheckPrerequisites, process, settings);

         // The Clean phase runs for clean and package modes, and for deploy or run when the
         // metadata file is missing or was written by a different modeler version.
         if (mode == DeploymentMode.Clean || mode == DeploymentMode.Package || IsFirstTimeDeployment())
         {
            AddBuildStepsForPhase(DeploymentPhase.Clean, process, settings);
         }

         if (mode == DeploymentMode.Clean)
         {
            return;
         }

         AddBuildStepsForPhase(DeploymentPhase.BeforeBuild, process, settings);
         AddBuildStepsForPhase(DeploymentPhase.Build, process, settings);
         // The model export follows the Build phase, so it is the last step for deploy and run.
         process.AddStep("Save model to deployment directory", true, ExportModel);

         if (mode != DeploymentMode.Package)
         {
            return;
         }

         AddBuildStepsForPhase(DeploymentPhase.Package, process, settings);
         AddBuildStepsForPhase(DeploymentPhase.AfterPackage, process, settings);
      }

      private void ExportModel(IProgressInfo info)
      {
         info.ReportMessage("Saving model to deployment directory...");
         StorageUtil.Deploy(project, project.MdpFilePath, info);
      }

      public void AddBuildStepsForPhase(DeploymentPhase phase, IProcess process, DeploymentSettings settings)
      {
         process.AddStep(EnumUtil.GetCaption(phase), false, info =>
         {
            foreach (var worker in PluginBase<DeploymentWorkerRegistry>.Instance.DeploymentWorkers)
            {
               worker.DoWork(phase, project, settings, info);

               // Cancellation requested during a worker sets Cancelled and skips the remaining
               // workers of this phase.
               if (info.Cancelled || info.CancellationPending)
               {
                  info.Cancelled = true;
                  break;
               }
            }
         });
      }

      private bool IsFirstTimeDeployment()
      {
         var metadataFilePath = MetadataFileGenerator.GetMetadataFilePath(project);
         if (!File.Exists(metadataFilePath))
         {
            return true;
         }

         try
         {
            var metadata = JObject.Parse(File.ReadAllText(metadataFilePath));
            // Metadata whose RuntimeVersion equals the current version text gives false; a missing
            // key casts to null, which differs, so it gives true.
            return (string)metadata["RuntimeVersion"] != ModelerVersion.GetVersionText();
         }
         catch
         {
            // Unreadable or malformed metadata counts as a first deployment, which forces the
            // Clean phase.
            return true;
         }
      }
   }
}
