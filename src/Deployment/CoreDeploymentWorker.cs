/*
 * Runs the core deployment one phase at a time: the caller passes each DeploymentPhase to DoWork,
 * which forwards it to the injected ICoreDeploymentWork to prepare, check for errors, clean, write
 * files or package. Java is compiled only in the Build phase. A run that updates an already
 * running project skips Init, Clean and Build. A compile failure sets the progress info's
 * Cancelled flag, then throws in console mode or shows an error dialog otherwise.
 */
using System.ComponentModel.Composition;
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.Utility.UIFramework;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.Deployment
{
  [Export(typeof(IDeploymentWorker))]
  class CoreDeploymentWorker : IDeploymentWorker
  {
    readonly ICoreDeploymentWork work;
    readonly ISnapshotManagerProvider snapshotManagerProvider;

    public CoreDeploymentWorker() : this(new CoreDeploymentWork(), new SnapshotManagerProvider())
    {
    }

    public CoreDeploymentWorker(ICoreDeploymentWork work, ISnapshotManagerProvider snapshotManagerProvider)
    {
      this.work                   = work;
      this.snapshotManagerProvider = snapshotManagerProvider;
    }

    public void DoWork(DeploymentPhase phase, IProject project, DeploymentSettings settings, IProgressInfo info)
    {
      var mode        = settings.Mode;
      // When true, Init, Clean and Build do nothing, while CheckPrerequisites and Package still
      // run.
      var requiresRun = mode == DeploymentMode.Run && settings.UpdateRunningProject;
      switch (phase)
      {
        case DeploymentPhase.Init:
          if (requiresRun)
            break;

          work.PrepareDeployment(project, settings.Config, info);
          break;
        case DeploymentPhase.CheckPrerequisites:
          work.CheckForErrors(project, info);
          break;
        case DeploymentPhase.Clean:
          if (requiresRun)
            break;

          work.CleanDeploymentDirectory(project, settings, info);
          break;
        case DeploymentPhase.Build:
          if (requiresRun)
            break;

          work.WriteFiles(project, settings, info,  mode == DeploymentMode.Deploy || mode == DeploymentMode.Run);
          // Compilation happens for Package mode, or for Run mode when the project jar is not up
          // to date; Deploy mode, for example, writes its files and stops here without compiling.
          if (mode != DeploymentMode.Package && (mode != DeploymentMode.Run || IsProjectJarUpToDate(project)))
            break;
          CompileJava(project, settings, info);
          break;
        case DeploymentPhase.Package:
          work.BuildDeploymentPackage(project, settings.MdaFilePath, info);
          break;
      }
    }

    void CompileJava(IProject project, DeploymentSettings settings, IProgressInfo info)
    {
      info.ReportMessage("Compiling Java...");
      var result = work.CompileJava(project, settings, false);
      if (result.Successful)
        return;

      // Cancelled is set before reporting, so that in the dialog case, where nothing is thrown,
      // the caller still sees the process as stopped.
      info.Cancelled = true;
      ThrowJavaCompileErrors(result.ErrorMessage, settings.IsConsoleMode);
    }

    bool IsProjectJarUpToDate(IProject project)
    {
      var snapshotManager = snapshotManagerProvider.GetSnapshotManager();
      // A missing snapshot manager or a false CalculateChanges result counts as not up to date, so
      // Run mode compiles; the && chain skips the later calls in those cases.
      return snapshotManager != null && snapshotManager.CalculateChanges() && work.ProjectJarUpToDate(project, snapshotManager.GetSnapshot<IFileSystemSnapshot>().Changes);
    }

    static void ThrowJavaCompileErrors(string errorMessage, [UsedImplicitly] bool isConsoleMode)
    {
      if (isConsoleMode)
        throw new CompileJavaException(errorMessage);

      // Outside console mode nothing is thrown: the errors are shown in a modal dialog 300 pixels
      // wide and the method returns normally.
      using (var form = new FormsForm(new JavaCompileErrorForm(errorMessage)))
      {
        form.Width = 300;
        Dialogs.ShowDialogOnActiveForm(form);
      }
    }
  }
}
