/*
 * Gathers version-control facts about the project's repository by adding steps to a Process: the
 * branch lines, the highest tagged version per branch and the newest log revision. Each step
 * stores its result in a property, which stays null until that step has succeeded. When a call
 * reports failure, the step sets Cancelled and leaves its property unset.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility.UIFramework;
using SharpSvn;

namespace Zenranix.Modeler.Deployment
{
  using VersionControl;

  class VersionedMdaInfo
  {
    private readonly IProject project;

    public VersionedMdaInfo(IProject project)
    {
      this.project = project;
    }

    public IList<IRevLine> Branches { get; private set; }
    public Dictionary<IRevLine, System.Version> LatestVersions { get; private set; }
    public RevLogItem LatestRevision { get; private set; }

    public void AddGetBranchesStep(Process process)
    {
      process.AddStep("Retrieve branch lines", false, info =>
      {
        info.ReportMessage("Retrieving branch lines...");
        var branchesResult = SvnUtil.GetBranches(project.RevLocation.Repository);
        if (branchesResult.Cancelled || ResultUtil.ShowErrorDialog(branchesResult))
        {
          info.Cancelled = true;
          return;
        }
        // Trunk is always first, followed by the repository's branches in the order they are
        // returned.
        Branches = ObjectUtil.Singleton<IRevLine>(RevLine.Trunk()).Concat(branchesResult.Value).ToList();
      });
    }

    public void AddGetLatestVersionsStep(Process process)
    {
      process.AddStep("Retrieve latest versions", false, info =>
      {
        info.ReportMessage("Retrieving latest versions...");
        var tagsResult = SvnUtil.GetTags(project.RevLocation.Repository);
        if (tagsResult.Cancelled || ResultUtil.ShowErrorDialog(tagsResult))
        {
          info.Cancelled = true;
          return;
        }
        var latestVersions = new Dictionary<IRevLine, System.Version>();
        foreach (var tag in tagsResult.Value)
        {
          // Keeps the highest version per branch: tags 1.0 and 1.2 on trunk leave trunk mapped to
          // 1.2.
          if (!latestVersions.ContainsKey(tag.Branch) || tag.Version > latestVersions[tag.Branch])
            latestVersions[tag.Branch] = tag.Version;
        }
        LatestVersions = latestVersions;
      });
    }

    public void AddRetrieveLatestRevisionStep(Process process)
    {
      process.AddStep("Retrieve latest revision", false, info =>
      {
        info.ReportMessage("Retrieving latest revision...");
        // The log is limited to one entry starting at Head, so First() is the newest revision.
        var logResult = SvnUtil.GetLog(project.RevLocation.Url, 1, SvnRevision.Head, null, null, true);
        // A true result is treated as failure and cancels the step.
        if (logResult.ShowErrorDialog())
        {
          info.Cancelled = true;
          return;
        }

        LatestRevision = new RevLogItem(logResult.Value.First());
      });
    }
  }
}
