/*
 * Drives the merge page for reintegrating a feature branch into the working line, and is the base
 * of the other merge pages. The selected branch, start and end revision live on the shared
 * RevMergeForm, which these properties read and write. Choosing a branch runs Init through the
 * Branch setter. Init loads the merge ranges already recorded for the working copy and sets the
 * start and end revision from the branch log. BeforeCommit then refuses the merge when any
 * revision in the inclusive range is already among those merge ranges.
 */
#region

using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Specs;
using SharpSvn;

#endregion

namespace Zenranix.Modeler.VersionControl.MergeForm
{
    internal class ReintegrateBranchForm : FormObject
    {
        protected const string BRANCH_ERROR_MESSAGE = "Error retrieving information from the selected branch.";
        protected const string SELECT_BRANCH_MESSAGE = "Retrieving branch information...";
        protected const string BRANCH_TO_MERGE_FROM = "Branch line";

        protected readonly RevMergeForm revMergeForm;
        /// <summary>
        /// Merge ranges already recorded for the working copy against the selected branch, set by
        /// Init and checked by BeforeCommit.
        /// </summary>
        protected SvnMergeRangeCollection mergeRanges;

        public ReintegrateBranchForm(RevMergeForm revMergeForm)
        {
            this.revMergeForm = revMergeForm;
        }

        protected IRevLocation RevLocation
        {
            get { return revMergeForm.Project.RevLocation; }
        }

        public virtual void Init()
        {
            if (Branch == null)
            {
                return;
            }

            IRevLocation branchLocation = RevLocation.WithBranch(Branch);

            Dialogs.ProgressDo(SELECT_BRANCH_MESSAGE, () => { return mergeRanges = SvnUtil.GetMergeRanges(revMergeForm.Project.ProjectDir, branchLocation); });

            // The && stops at the first failure, so the end is not fetched when the start could
            // not be. Either failure clears the branch directly on the shared form, which does not
            // call Init again.
            bool branchValid = SetStartRevision(branchLocation) && SetEndRevision(branchLocation);

            if (!branchValid)
            {
                revMergeForm.Branch = null;
            }
        }

        protected virtual IRevLine Branch
        {
            get { return revMergeForm.Branch; }
            set
            {
                // Each change of branch goes through Init, so the revisions and merge ranges are
                // reloaded for the newly chosen line.
                revMergeForm.Branch = value;
                Init();
            }
        }

        private bool SetEndRevision(IRevLocation branchLocation)
        {
            Result<List<SvnLogEventArgs>> logResult = SvnUtil.GetLog(branchLocation.Url, 1, SvnRevision.Head);
            if (logResult.Failed)
            {
                Dialogs.Error(BRANCH_ERROR_MESSAGE);
                return false;
            }
            // The end is the first entry of this second log query, while the start is the last
            // entry of the full log.
            EndRevision = new RevLogItem(logResult.Value[0]);
            return true;
        }

        private bool SetStartRevision(IRevLocation branchLocation)
        {
            Result<List<SvnLogEventArgs>> logResult = SvnUtil.GetLog(branchLocation.Url, 0, SvnRevision.Head);
            if (logResult.Failed)
            {
                Dialogs.Error(BRANCH_ERROR_MESSAGE);
                return false;
            }
            StartRevision = new RevLogItem(logResult.Value.Last());
            return true;
        }

        protected RevLogItem StartRevision
        {
            get { return revMergeForm.StartRevision; }
            set { revMergeForm.StartRevision = value; }
        }

        protected RevLogItem EndRevision
        {
            get { return revMergeForm.EndRevision; }
            set { revMergeForm.EndRevision = value; }
        }

        protected void AddLineSelector(GroupBoxSpec grpMerge, string lineToMergeFrom, IEnumerable<IRevLine> allowedValues)
        {
            grpMerge.AddComboBox(lineToMergeFrom, allowedValues, b => b.ShortCaption)
                .Get(() => Branch)
                .Set(v =>
                     {
                         // The old revisions are cleared before the branch is set, because setting
                         // it runs Init, which fills them in again; the reverse order would wipe
                         // what Init just set.
                         StartRevision = EndRevision = null;
                         Branch = v;
                     })
                .Validate(() => Branch != null ? null : new Validation(ValidationType.Error, "Please select a development line to merge from."));
        }

        public override void CollectControls(FormSpec form)
        {
            AddInformation(form);
            GroupBoxSpec grpMerge = AddMergeBox(form);
            AddLineSelector(grpMerge, BRANCH_TO_MERGE_FROM, revMergeForm.Branches);
        }

        protected static GroupBoxSpec AddMergeBox(FormSpec form)
        {
            return form.AddGroupBox("Merge");
        }

        protected void AddInformation(FormSpec form)
        {
            GroupBoxSpec grpInformation = form.AddGroupBox("Information");
            grpInformation.AddLabel(GetDescription(), 0, FontStyle.Regular);
        }

        public virtual string GetDescription()
        {
            return "Merge a complete feature branch into the main line.";
        }

        public virtual string GetName()
        {
            return "Merge feature branch";
        }

        public override IEnumerable<ButtonSpec> GetButtons(PropertiesFormConfig config)
        {
            // Puts the shared back button and a Next button ahead of whatever buttons the base
            // form supplies.
            return ListUtil.New(revMergeForm.GetBackButton(), new ActionButton("Next >")).Concat(base.GetButtons(config));
        }

        public override bool BeforeCommit()
        {
            // Checks each revision from start to end inclusive: start 40 and end 42 tests 40, 41
            // and 42. An end below the start yields no revisions, so All returns true.
            bool success = RevisionsBetween(StartRevision.Revision, EndRevision.Revision)
                .All(revision => !SvnUtil.RangesContainRevision(revision, mergeRanges));

            if (!success)
            {
                Dialogs.Error("Cannot perform the specified merge, because some selected revisions have already been merged.");
            }

            return success;
        }

        private static IEnumerable<long> RevisionsBetween(long start, long end)
        {
            // Yields the inclusive range one value at a time, so All stops at the first revision
            // found already merged.
            for (long i = start; i <= end; i++)
            {
                yield return i;
            }
        }
    }
}
