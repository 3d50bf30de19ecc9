/*
 * Lets the user merge a chosen revision range from any other line, the trunk included, into the
 * line the working copy is on. Picking a line in the combo box goes through the Branch setter,
 * which re-runs Init to load that line's full log and the merge ranges already recorded for the
 * working copy. The start and end selectors open a picker fed with those log items and merge
 * ranges. The chosen revisions are stored on the shared RevMergeForm. The inherited BeforeCommit
 * later rejects the range if any revision in it has already been merged.
 */
#region

using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Specs;
using SharpSvn;

#endregion

namespace Zenranix.Modeler.VersionControl.MergeForm
{
    internal class AdvancedMergeForm : ReintegrateBranchForm
    {
        /// <summary>
        /// Every log entry of the selected line, filled by Init and handed to the revision picker;
        /// it stays null until a log fetch has succeeded.
        /// </summary>
        private IList<RevLogItem> logItems;

        public AdvancedMergeForm(RevMergeForm revMergeForm) : base(revMergeForm)
        {
        }

        protected override IRevLine Branch
        {
            get { return revMergeForm.Branch; }
            set
            {
                revMergeForm.Branch = value;
                Init();
            }
        }

        public override string GetName()
        {
            return "Advanced merge";
        }

        public override string GetDescription()
        {
            return "Advanced merge allows merging from the main line to a branch line or from one branch line to another. Use with caution.";
        }

        /// <summary>
        /// Unlike the base version, this sets no default start or end revision and loads the line's
        /// whole log for the picker instead. If the log cannot be read, the return inside the
        /// lambda skips the merge-range query. The branch is then cleared on the shared form
        /// directly rather than through the setter, so Init is not triggered again.
        /// </summary>
        public override void Init()
        {
            if (Branch == null)
            {
                return;
            }

            IRevLocation branchLocation = RevLocation.WithBranch(Branch);

            Dialogs.ProgressDo(SELECT_BRANCH_MESSAGE, () =>
            {
                Result<List<SvnLogEventArgs>> logResult = SvnUtil.GetLog(branchLocation.Url, 0, SvnRevision.Head);
                if (logResult.Successful)
                {
                    logItems = logResult.Value.Select(svnLogItem => new RevLogItem(svnLogItem)).ToList();
                }
                else
                {
                    Dialogs.Error(BRANCH_ERROR_MESSAGE);
                    revMergeForm.Branch = null;
                    return;
                }

                mergeRanges = SvnUtil.GetMergeRanges(revMergeForm.Project.ProjectDir, branchLocation);
            });
        }

        public override void CollectControls(FormSpec form)
        {
            AddInformation(form);
            GroupBoxSpec grpMerge = AddMergeBox(form);

            // Offers every branch plus the trunk, minus the current working line, so a line is
            // never offered as a source for merging into itself.
            IEnumerable<IRevLine> values = revMergeForm.Branches.Concat(ObjectUtil.Singleton(RevLine.Trunk())).Where(line => RevLocation.Line != line);
            AddLineSelector(grpMerge, "Line to merge from", values);

            grpMerge.AddLabel("Please select the revisions containing the changes you want to merge. If you want to merge all changes in the branch, you simply select the first and the last revision of the branch. There is no need to select the 'Create branch' revision.")
                .IndentControlMargin();

            grpMerge.AddSelector(StringUtil.UpperCaseFirst("start revision"), SelectRevision)
                .Get(() => StartRevision)
                .Set(v => StartRevision = v)
                .Validate(() => StartRevision != null ? null : new Validation(ValidationType.Error, "Please choose the start revision."));

            AddEndRevisionSelector(grpMerge);
        }

        protected void AddEndRevisionSelector(GroupBoxSpec grpMerge)
        {
            grpMerge.AddSelector("End revision", SelectRevision)
                .Get(() => EndRevision)
                .Set(v => EndRevision = v)
                .Validate(ValidateEndRevision);
        }

        /// <summary>
        /// Returns null when valid. Start 120 with end 115 fails, while equal revisions form a
        /// one-revision range; if the start is still unset, only the end's presence is checked.
        /// </summary>
        private Validation ValidateEndRevision()
        {
            if (EndRevision == null)
            {
                return new Validation(ValidationType.Error, "Please choose the end of the revision range.");
            }
            if (StartRevision != null && EndRevision.Revision < StartRevision.Revision)
            {
                return new Validation(ValidationType.Error, "The end revision should be greater than or equal to the start revision.");
            }
            return null;
        }

        protected virtual Option<RevLogItem> SelectRevision(object arg)
        {
            if (Branch == null)
            {
                Dialogs.Info("Please select a line first.");
                return default(Option<RevLogItem>);
            }

            return SelectRevisionHelper();
        }

        protected Option<RevLogItem> SelectRevisionHelper()
        {
            IRevLocation branchLocation = RevLocation.WithBranch(Branch);
            // A null mergeRanges, as before Init has loaded them, is replaced by an empty
            // collection so the picker always receives a collection.
            var treeListForm = new RevSelectUnmergedRevisionForm(logItems, mergeRanges ?? new SvnMergeRangeCollection());
            // Arguments are evaluated left to right, so SelectedLogItem is read after the dialog
            // has closed, and the dialog's boolean result decides whether the option carries it.
            return Option.Conditionally(treeListForm.SelectRevision(branchLocation, null), treeListForm.SelectedLogItem);
        }
    }
}
