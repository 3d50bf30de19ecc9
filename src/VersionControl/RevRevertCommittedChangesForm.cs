/*
 * Collects a start and an end revision for reverse-merging committed changes, and holds the
 * choices in StartRevision and EndRevision. Both selectors open a revision history form on the
 * project's current line. Setting the start also fills an unset end with the same revision, so a
 * single-revision revert needs only one pick. Validation rejects a missing value and an end that
 * is below the start.
 */
using System;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using System.Windows.Forms;

namespace Zenranix.Modeler.VersionControl
{
  public class RevRevertCommittedChangesForm : FormObject
  {
    private readonly IProject project;

    public RevRevertCommittedChangesForm(IProject project)
    {
      this.project = project;
    }

    public RevLogItem StartRevision { get; private set; }
    public RevLogItem EndRevision { get; private set; }

    public override void CollectControls(FormSpec form)
    {
      var informationGroup = form.AddGroupBox("Information");

      informationGroup.AddLabel("With this feature you can revert changes that have already been committed. " +
                                "Those changes are merged 'in reverse' into your working copy. " +
                                "Afterwards, you can inspect and then commit the results." +
                                Environment.NewLine +
                                Environment.NewLine +
                                "Note: you can not delete revisions that have been committed. " +
                                "What this feature does, is apply the changes in reverse so that it looks like they never happened.");


      GroupBoxSpec revertGroup = form.AddGroupBox("Revert committed changes");
      revertGroup.AddLabel("Please select the revision(s) containing the changes you want to revert. " +
                           "If you want to revert the changes from one revision, start and end revision should be the same.")
        .IndentControlMargin();

      revertGroup.AddSelector("Start revision",
                                SelectRevision)
        .Get(() => StartRevision)
        .Set(v =>
        {
          StartRevision = v;
          // Only an empty end is filled in. Example: picking end 120 and then start 130 keeps end
          // 120, and ValidateEndRevision then reports the range error.
          if (EndRevision == null)
          {
            EndRevision = v;
          }
        })
        .Validate(() => StartRevision == null ? new Validation(ValidationType.Error, "Please choose the start revision.") : null);

      revertGroup.AddSelector("End revision",
                                SelectRevision)
        .Get(() => EndRevision)
        .Set(v => EndRevision = v)
        .Validate(ValidateEndRevision);
      

    }

    /// <summary>
    /// The order comparison is skipped while the start is unset, so only the start selector reports
    /// that case.
    /// </summary>
    private Validation ValidateEndRevision()
    {
      if (EndRevision == null)
      {
        return new Validation(ValidationType.Error, "Please choose the end of the revision range.");
      }
      else if (StartRevision != null && EndRevision.Revision < StartRevision.Revision)
      {
        return new Validation(ValidationType.Error, "The end revision should be greater than or equal to the start revision.");
      }

      return null;
    }

    /// <summary>
    /// Arguments are evaluated left to right, so SelectedLogItem is read only after SelectRevision
    /// has returned. The arg parameter is unused.
    /// </summary>
    private Option<RevLogItem> SelectRevision(object arg)
    {
      var historyForm = new RevHistoryForm();
      return
        Option.Conditionally(
          historyForm.SelectRevision(project.RevLocation, null),
          historyForm.SelectedLogItem);
    }
  }
}
