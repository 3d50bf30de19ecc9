/*
 * Ports a fix from a maintenance branch to the current line, defaulting to a single revision. A
 * radio pair switches between one revision and a start/end range. In both modes, picking the start
 * also sets the end, so the one-revision case is a range whose start equals its end. Revisions are
 * picked with the inherited picker and written to the shared RevMergeForm through the inherited
 * properties.
 */
#region

using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Specs;

#endregion

namespace Zenranix.Modeler.VersionControl.MergeForm
{
    internal class PortFixForm : AdvancedMergeForm
    {
        public const string MULTIPLE_REVISIONS_LABEL =
            "Please select the revisions containing the changes you want to merge. If you want to merge all changes in the branch, you simply select the first and the last revision of the branch. There is no need to select the 'Create branch' revision.";
        /// <summary>
        /// True while the user merges one revision; it decides the label, the start selector's
        /// caption and whether an end selector is added.
        /// </summary>
        private bool singleRevision = true;
        public PortFixForm(RevMergeForm revMergeForm) : base(revMergeForm)
        {
        }

        public override string GetDescription()
        {
            return "Port a fix from a maintenance branch line to the main line.";
        }

        public override string GetName()
        {
            return "Port fix";
        }

        public override void CollectControls(FormSpec form)
        {
            AddInformation(form);
            GroupBoxSpec grpMerge = AddMergeBox(form);
            // Unlike the advanced merge, only branches are offered here, not the trunk.
            AddLineSelector(grpMerge, BRANCH_TO_MERGE_FROM, revMergeForm.Branches);

            // Switching to one revision copies the start onto the end, so a range left over from
            // multiple-revision mode collapses to the start alone.
            grpMerge.AddRadioButtonsBool("Merge changes from", "One revision", "Multiple revisions", false)
                .Get(() => singleRevision)
                .Set(v =>
                     {
                         singleRevision = v;
                         if (v)
                         {
                             EndRevision = StartRevision;
                         }
                     });

            grpMerge.AddLabel(singleRevision ? "Please select the revision containing the changes you want to merge. NOTE: A revision contains the changes of one commit. If you want to merge a whole branch back to the trunk, please select 'Multiple revisions'." : MULTIPLE_REVISIONS_LABEL)
                .IndentControlMargin();

            string startRevisionName = singleRevision ? "revision" : "start revision";
            grpMerge.AddSelector(StringUtil.UpperCaseFirst(startRevisionName), SelectRevision)
                .Get(() => StartRevision)
                .Set(v =>
                     {
                         StartRevision = v;
                         EndRevision = v;
                     })
                .Validate(() => StartRevision != null ? null : new Validation(ValidationType.Error, "Please choose the " + startRevisionName + "."));

            if (!singleRevision)
            {
                AddEndRevisionSelector(grpMerge);
            }
        }

        protected override Option<RevLogItem> SelectRevision(object arg)
        {
            if (Branch == null)
            {
                Dialogs.Info("Please select a branch line first.");
                return default(Option<RevLogItem>);
            }

            return SelectRevisionHelper();
        }
    }
}
