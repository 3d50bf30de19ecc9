/*
 * Collects what is needed to create a branch line: a source and a name for the new line. The
 * source is a tagged version, the main line at a chosen revision, or an existing branch line at a
 * chosen revision. The constructor loads the existing branch lines and tags, then proposes a name.
 * The caller reads the Source properties and TargetLocation after ShowDialog returns true. Only
 * the controls for the current source are added, and the fields for that source must be set for
 * the matching properties to work. The proposed name is regenerated when the source or tag
 * changes, until the user edits the name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.SprintrConnector;

namespace Zenranix.Modeler.VersionControl.Branches
{
    /// <summary>
    /// This form is used to create branch lines.
    /// </summary>
    internal class CreateBranchForm : FormObject
    {
        /// <summary>
        /// Decides which fields the Source properties read: tag for Tag, trunkLogItem for Trunk, or
        /// branch together with branchLogItem for Branch.
        /// </summary>
        private enum BranchSource
        {
            [Description("Tagged version")]
            Tag,
            [Description("Main line")]
            Trunk,
            [Description("Branch line")]
            Branch
        }

        private readonly ISprintrProject sprintrProject;
        /// <summary>
        /// Existing branch lines; they feed the branch combo box, the uniqueness checks on the name
        /// and the list of existing names.
        /// </summary>
        private List<IRevLine> branches;
        /// <summary>
        /// Tags, sorted newest version first once they are loaded.
        /// </summary>
        private List<RevTag> tags;

        private BranchSource source;
        private RevTag tag;
        private RevLogItem trunkLogItem;
        private IRevLine branch;
        private RevLogItem branchLogItem;
        private string newBranchName;
        /// <summary>
        /// Only the name text box setter sets this to true; after that, proposed names no longer
        /// overwrite what the user entered.
        /// </summary>
        private bool userChangedNewBranchName;

        public CreateBranchForm(ISprintrProject sprintrProject)
        {
            this.sprintrProject = sprintrProject;
            branches = new List<IRevLine>();
            tags = new List<RevTag>();

            // Tag is the initial source, so the tagged version combo box is shown first.
            source = BranchSource.Tag;
            tag = null;
            trunkLogItem = null;
            branch = null;
            branchLogItem = null;
            newBranchName = "";
            userChangedNewBranchName = false; // Set to true by setter only!

            // Loading here means the lists and the proposed name are already set once the object
            // is constructed.
            RetrieveProjectInfo();
        }

        public bool ShowDialog()
        {
            // Returns true only for an OK result; BranchManagerForm reads the source and target
            // properties only in that case.
            var config = new PropertiesFormConfig { HelpPageName = "Branch+Manager+Dialog"};
            using (var form = new FormsForm("Create Branch Line", this, config))
            {
                form.Width = 500;
                return form.ShowDialog() == DialogResult.OK;
            }
        }

        /// <summary>
        /// Builds the source address from the project location plus 'tags/' and the version,
        /// 'trunk', or the branch's relative URL. The Tag and Branch cases need tag or branch to be
        /// set, which the validations require.
        /// </summary>
        public Uri SourceUri
        {
            get
            {
                switch (source)
                {
                    case BranchSource.Tag:
                        return new Uri(sprintrProject.SvnLocation + "tags/" + tag.Version);
                    case BranchSource.Trunk:
                        return new Uri(sprintrProject.SvnLocation + "trunk");
                    case BranchSource.Branch: 
                        return new Uri(sprintrProject.SvnLocation + branch.RelativeUrl);
                    default: 
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// The revision to branch from: the tag's own log item, or the revision chosen for the main
        /// line or the branch line.
        /// </summary>
        public RevLogItem SourceLogItem
        {
            get
            {
                switch (source)
                {
                    case BranchSource.Tag:
                        return tag.LogItem;
                    case BranchSource.Trunk:
                        return trunkLogItem;
                    case BranchSource.Branch:
                        return branchLogItem;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Readable text for the source; for example, the Trunk source yields 'the main line'.
        /// </summary>
        public string SourceDescription
        {
            get
            {
                switch (source)
                {
                    case BranchSource.Tag:
                        return "tagged version " + tag.Version;
                    case BranchSource.Trunk:
                        return "the main line";
                    case BranchSource.Branch:
                        return "branch line '" + branch.BranchName + "'";
                    default:    
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// The target is a branch of the same project, named with the trimmed name.
        /// </summary>
        public RevLocation TargetLocation
        {
            get
            {
                return new RevLocation(new RevSprintrRepository(sprintrProject), RevLine.Branch(NewBranchName));
            }
        }

        public string NewBranchName
        {
            // Trimming means surrounding spaces count neither in validation nor in the target
            // location.
            get { return newBranchName.Trim(); }
        }

        public override void CollectControls(FormSpec form)
        {
            var sourceGroup = form.AddGroupBox("Source");
            // Changing the source proposes a new name, unless the user has edited the name.
            sourceGroup.AddRadioButtonsEnum<BranchSource>("Create branch from")
                    .Get(() => source)
                    .Set(v =>
                         {
                             source = v;
                             UpdateNewBranchName();
                         });
            // Only the controls for the source chosen at collection time are added.
            switch (source)
            {
                case BranchSource.Tag:
                    sourceGroup.AddComboBox("Tagged version", tags, t => t.Version.ToString()).Get(() => tag)
                            .Set(v =>
                                 {
                                     tag = v;
                                     UpdateNewBranchName();
                                 })
                            .Validate(() =>
                                      {
                                          if (tag != null) return null;
                                          return Validation.BlockingError("Please select a tagged version.");
                                      });
                    break;
                case BranchSource.Trunk:
                    // The selector opens the revision history of the main line and stores the
                    // chosen log item.
                    sourceGroup.AddSelector("Revision", o => SelectRevision(new RevLocation(new RevSprintrRepository(sprintrProject), RevLine.Trunk())))
                            .Get(() => trunkLogItem)
                            .Set(v => trunkLogItem = v)
                            .Validate(() =>
                                      {
                                          if (trunkLogItem != null) return null;
                                          return new Validation(ValidationType.BlockingError, "Please select a revision.");
                                      });
                    break;
                case BranchSource.Branch:
                    sourceGroup.AddComboBox("Branch line", branches, b => b.BranchName)
                            .Get(() => branch)
                            .Set(v =>
                                 {
                                     branch = v;
                                     // A revision picked on the previous branch line is cleared,
                                     // so a revision must be chosen again for the new one.
                                     branchLogItem = null;
                                 })
                            .Validate(() =>
                                      {
                                          if (branch != null) return null;
                                          return Validation.BlockingError("Please select a branch line.");
                                      });
                    // History is browsed on the selected branch; the selector is editable only if
                    // a branch was chosen when the controls were collected.
                    sourceGroup.AddSelector("Revision", o => SelectRevision(new RevLocation(new RevSprintrRepository(sprintrProject), branch)))
                            .Get(() => branchLogItem)
                            .Set(v => branchLogItem = v)
                            .Editable(branch != null)
                            .Validate(() =>
                                      {
                                          if (branchLogItem != null) return null;
                                          return Validation.BlockingError("Please select a revision.");
                                      });
                    break;
            }

            var branchGrp = form.AddGroupBox("Branch line");
            // Editing the name marks it as chosen by the user; validation works on the trimmed
            // name.
            branchGrp.AddTextBox("Branch name").Get(() => newBranchName).Set(v =>
                                                                { newBranchName = v; userChangedNewBranchName = true; })
                .Validate(ValidateBranchName);
            if (branches.Count > 0)
                // Branch lines are listed in a textbox so that the column width is not wider than the widest branch line name
                branchGrp.AddMultilineTextBox("Existing branch lines").Get(() => branches.ConvertAll(b => b.BranchName).NewlineSeparated());
        }

        private void RetrieveProjectInfo()
        {
            // The lists are reset first, so a null project or a failed step leaves them empty.
            branches = new List<IRevLine>();
            tags = new List<RevTag>();
            if (sprintrProject == null) return;

            var process = new Process("Retrieve Information");
            process.AddStep("Retrieve branch lines", false, info =>
            {
                info.ReportMessage("Retrieving branch lines...");
                var result = SvnUtil.GetBranches(new RevSprintrRepository(sprintrProject));
                // A cancelled or failed step keeps the empty list and marks the step as cancelled.
                if (result.Cancelled || result.ShowErrorDialog()) {
                    info.Cancelled = true;
                    return;
                }
                branches = result.Value.ToList();
            });
            process.AddStep("Retrieve tagged versions", false, info =>
            {
                info.ReportMessage("Retrieving tagged versions...");
                var result = SvnUtil.GetTags(new RevSprintrRepository(sprintrProject));
                // As with branches, a cancelled or failed tag retrieval keeps the empty list.
                if (result.Cancelled || result.ShowErrorDialog()) {
                    info.Cancelled = true;
                    return;
                }
                // Sorting newest first puts the most recent tag at the top of the combo box.
                tags = result.Value.OrderByDescending(t => t.Version).ToList();
            });
            ProgressUtil.Run(process);
            // The name is proposed against the loaded branch names; with the Tag source and no tag
            // chosen yet, it is 'branch' made unique.
            UpdateNewBranchName();
        }

        /// <summary>
        /// Called after loading and on changes to the source or tag; the branch line setter does
        /// not call it.
        /// </summary>
        private void UpdateNewBranchName()
        {
            // Do not change the user entered branch name
            if (userChangedNewBranchName) return;

            // Generate the proposed branch name based on the source
            if (source == BranchSource.Tag && tag != null)
                newBranchName = GetUniqueBranchName(tag.Version.ToString(2) + "-patch");
            else
                newBranchName = GetUniqueBranchName("branch");
        }

        private string GetUniqueBranchName(string proposedBranchName)
        {
            // Find a unique branch name
            var name = proposedBranchName;
            // Suffixes start at 2. With 'branch' and 'branch_2' taken, the loop tries 'branch_2',
            // sees it taken, and returns 'branch_3'. Names are compared exactly.
            int postfixNr = 2;
            while (branches.Exists(b => b.BranchName == name))
                name = proposedBranchName + "_" + (postfixNr++);
            return name;
        }

        /// <summary>
        /// Checks in order: empty after trimming, characters not allowed in a file name, then an
        /// exact match with an existing branch name. Null means valid.
        /// </summary>
        private Validation ValidateBranchName()
        {
            if (NewBranchName == "")
                return new Validation(ValidationType.BlockingError, "Please enter a branch name.");
            if (!NewBranchName.IsValidFileName())
                return new Validation(ValidationType.BlockingError, "The branch name includes characters that are not allowed in a file name.");
            if (branches.Exists(b => b.BranchName == NewBranchName))
                return new Validation(ValidationType.BlockingError, "A branch line with that name already exists.");
            return null;
        }

        /// <summary>
        /// Opens the revision history for the location and wraps the selected log item in an Option
        /// conditioned on the result of the history form's SelectRevision.
        /// </summary>
        private static Option<RevLogItem> SelectRevision(RevLocation location)
        {
            var form = new RevHistoryForm();
            return Option.Conditionally(form.SelectRevision(location), form.SelectedLogItem);
        }
    }
}
