/*
 * Supplies the branch, revision, version and description for a cloud deployment. In interactive
 * mode they come from DeployToCloudForm; otherwise they come from the project's latest committed
 * state. The non-interactive path runs a progress process that fetches the latest versions per
 * line and the latest revision, then builds the settings from them. A failed run yields an empty
 * Option.
 */
using System;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.CloudConnector;
using Zenranix.Modeler.VersionControl;

namespace Zenranix.Modeler.Deployment.Cloud
{
  class DeployToCloudSettingsProvider : IDeployToCloudSettingsProvider
  {
    class DeployToCloudSettings : IDeployToCloudSettings
    {
      public IRevLine Branch { get; set; }

      public long Revision { get; set; }

      public Version NewVersion { get; set; }

      public string Description { get; set; }
    }

    /// <summary>
    /// CloudDeployer passes interactive as false only for sandbox apps, and checkRevision reaches
    /// only the form.
    /// </summary>
    public Option<IDeployToCloudSettings> GetSettings(IProject project, IApp app, bool interactive, Func<RevLogItem, bool> checkRevision)
    {
      if (!interactive)
        return GetSettingsNonInteractive(project);
      return GetSettingsInteractive(project, app, checkRevision);
    }

    private static Option<IDeployToCloudSettings> GetSettingsInteractive(IProject project, IApp app, Func<RevLogItem, bool> checkRevision)
    {
      var form = new DeployToCloudForm(project, app, checkRevision);
      // The form itself serves as the settings, but only when ShowDialog returns true.
      return Option.Conditionally(form.ShowDialog(), (IDeployToCloudSettings) form);
    }

    private static Option<IDeployToCloudSettings> GetSettingsNonInteractive(IProject project)
    {
      var info = new VersionedMdaInfo(project);
      var process = new Process("Retrieve Information");
      info.AddGetLatestVersionsStep(process);
      info.AddRetrieveLatestRevisionStep(process);
      if (!ProgressUtil.Run(process))
        return Option.Empty<IDeployToCloudSettings>();
      // Falls back to 1.0.0 when the current line has no recorded version. Build is clamped
      // because a two-part Version has Build -1, and the four-part constructor rejects negative
      // values. For example, a latest version of 2.3 at revision 145 gives 2.3.0.145.
      var version = DictionaryUtil.GetOrDefault(info.LatestVersions, project.RevLocation.Line, new Version(1, 0, 0));
      var version2 = new Version(version.Major, version.Minor, Math.Max(version.Build, 0), (int)info.LatestRevision.Revision);
      return Option.New<IDeployToCloudSettings>(new DeployToCloudSettings
        {
          Branch = project.RevLocation.Line,
          Revision = info.LatestRevision.Revision,
          NewVersion = version2,
          Description = "Automatically generated deployment package for sandbox deployment."
        });
    }
  }
}
