/*
 * Gathers the choices for building a versioned MDA file for a project: development line, revision,
 * a major.minor.patch version and a description. Init signs in and runs a progress process that
 * loads the branches, the latest tagged versions and the latest revision, then seeds the version
 * numbers from the current line's latest tag. CollectControls reads the branches that Init loaded
 * and binds form controls to this object's state through get and set lambdas. OnShown clears a
 * revision that the caller's check rejects, or warns when another author made the latest revision.
 * Version and GetMdaFileName combine the numbers with the chosen revision.
 */
using System;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.VersionControl;

namespace Zenranix.Modeler.Deployment
{
	public class VersionedMdaControl
	{
		private readonly Core.IProject project;
		/// <summary>
		/// An optional filter on revisions. When it is null, OnShown keeps any revision; it is also
		/// passed to the revision history picker.
		/// </summary>
		private readonly Func<RevLogItem, bool> checkRevision;
		[NotNull] private readonly Action refreshControls;

		private readonly VersionedMdaInfo info;

		public IRevLine Branch { get; private set; }
		public RevLogItem Revision { get; private set; }

		private System.Version latestVersion;
		private int newMajor;
		private int newMinor;
		private int newPatch;

		public string Description { get; private set; }

		public bool Initialized { get; private set; }
		private bool latestRevisionWasNotCommittedByMe;

		public VersionedMdaControl(Core.IProject project, Func<RevLogItem, bool> checkRevision, [NotNull] Action refreshControls)
		{
			this.project = project;
			this.checkRevision = checkRevision;
			this.refreshControls = refreshControls;

			this.info = new VersionedMdaInfo(project);

			latestVersion = null;
			// An unversioned project starts with no development line.
			Branch = project.IsVersioned ? project.RevLocation.Line : null;
			Revision = null;

			// Starts at 1.0.0 until Init seeds the numbers from the latest tag.
			newMajor = 1;
			newMinor = 0;
			newPatch = 0;

			Description = "";
		}

		public System.Version Version
		{
			get
			{
				// The fourth component is the revision number, or 0 when none is chosen. For
				// example, 2.3.1 at revision 457 gives 2.3.1.457.
				return new System.Version(newMajor, newMinor, newPatch, Revision == null ? 0 : (int) Revision.Revision);
			}
		}

		public bool Init()
		{
			// If sign-in does not succeed, nothing is loaded and Initialized stays false.
			if (!ModelerGui.Instance.MxIDConnector.EnsureSignedIn(false))
			{
				return false;
			}

			var progress = new Process("Retrieve Information", true);
			this.info.AddGetBranchesStep(progress);
			this.info.AddGetLatestVersionsStep(progress);
			this.info.AddRetrieveLatestRevisionStep(progress);
			// Initialized stays false when the progress run returns false.
			if (!ProgressUtil.Run(progress))
			{
				return false;
			}

			Revision = this.info.LatestRevision;
			// Compares the author with the signed-in user name, so OnShown can warn about it
			// later.
			latestRevisionWasNotCommittedByMe = Revision.Author != ModelerGui.Instance.MxIDConnector.UserName;

			UpdateLatestVersion();
			Initialized = true;
			return true;
		}

		public void OnShown()
		{
			// A rejected revision is dropped and the controls refreshed, so the Revision selector
			// shows empty and its validation error. The authorship warning appears only when the
			// revision is kept.
			if (Revision != null && checkRevision != null && !checkRevision(Revision))
			{
				Revision = null;
				this.refreshControls();
			}
			else if (latestRevisionWasNotCommittedByMe) {
				Dialogs.Warning("The latest revision was not committed by you. Please keep this in mind when selecting the revision.");
			}
		}

		public void CollectControls(IGroup container)
		{
			var sourceGroup = container.AddGroupBox("Source");
			sourceGroup.AddComboBox("Development line", info.Branches, b => b.Caption)
				.Get(() => Branch)
				.Set(v =>
				{
					// Switching line drops the revision and reseeds the numbers from the new
					// line's latest tag.
					Branch = v;
					Revision = null;
					UpdateLatestVersion();
				});
			sourceGroup.AddSelector<RevLogItem>("Revision", SelectRevision, null)
				.Get(() => Revision)
				.Set(v => Revision = v)
				.Validate(() => Revision != null ? null : new Validation(ValidationType.Error, "Please choose the revision."));

			var versionGroup = container.AddGroupBox("Model Version");
			// The label text is fixed when the controls are built, based on the line current at
			// that moment.
			if (latestVersion == null)
			{
				versionGroup.AddLabel("This development line does not have any tagged versions yet.");
			}
			else
			{
				versionGroup.AddLabel("The latest tagged version of this development line is " + latestVersion + ".");
			}
			var gridTable = versionGroup.AddTable();

			var labelColumn = gridTable.AddColumnMarginColumn();
			labelColumn.AddLabel(" ");
			labelColumn.AddLabel("New version");

			var majorColumn = gridTable.AddColumn(60, true);
			majorColumn.AddLabel("Major");
			majorColumn.AddNumericUpDown("MajorNumber").Get(() => newMajor).Set(v =>
			{
				// Changing a higher part resets the lower ones; for example, 2.3.4 with major set
				// to 3 becomes 3.0.0.
				newMajor = v;
				newMinor = 0;
				newPatch = 0;
			}).Width(0).ShowLabel(false);

			gridTable.AddColumn(6, true);

			var minorColumn = gridTable.AddColumn(60, true);
			minorColumn.AddLabel("Minor");
			minorColumn.AddNumericUpDown("MinorNumber").Get(() => newMinor).Set(v =>
			{
				newMinor = v;
				newPatch = 0;
			}).Width(0).ShowLabel(false);

			gridTable.AddColumn(6, true);

			var patchColumn = gridTable.AddColumn(60, true);
			patchColumn.AddLabel("Patch");
			patchColumn.AddNumericUpDown("PatchNumber").Get(() => newPatch).Set(v => newPatch = v).Width(0).ShowLabel(false);

			gridTable.AddColumn(6, true);

			var revisionColumn = gridTable.AddColumn(60, true);
			revisionColumn.AddLabel("Revision");
			// This column has only a getter and mirrors the chosen revision, showing 0 when none
			// is chosen.
			revisionColumn.AddNumericUpDown("RevisionNumber").Get(() => Revision == null ? 0 : (int) Revision.Revision).Width(0).ShowLabel(false);

			gridTable.AddColumn(100, false);

			// descr
			versionGroup.AddMultilineTextBox("Description", 2).Get(() => Description).Set(v => Description = v);
		}

		private void UpdateLatestVersion()
		{
			// TryGetValue leaves latestVersion null when the line has no tag, and 1.0.0 is used
			// instead. Build is -1 for a two-part version such as 2.1, so Math.Max turns the patch
			// into 0.
			info.LatestVersions.TryGetValue(Branch, out latestVersion);
			var version = (latestVersion ?? new System.Version(1, 0, 0, 0));
			newMajor = version.Major;
			newMinor = version.Minor;
			newPatch = Math.Max(version.Build, 0);
		}

		private Option<RevLogItem> SelectRevision(RevLogItem arg)
		{
			var historyForm = new RevHistoryForm();
			// Opens the revision history for the selected line, filtered by checkRevision. The
			// picked log item is wrapped according to the dialog's result.
			return Option.Conditionally(historyForm.SelectRevision(ModelerGui.Instance.Project.RevLocation.WithBranch(Branch), checkRevision), historyForm.SelectedLogItem);
		}

		public string GetMdaFileName()
		{
			return this.project.Name + "_" + Version + ".mda";
		}
	}
}
