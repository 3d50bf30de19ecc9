/*
 * Holds the mutable state shared by the steps of an update or merge run: the project, the base
 * MPR, conflict flags and the paths of conflict copies. RevUpdateState adds revision numbers for
 * an update. RevMergeState adds the merge type, the revision range, the chosen branch and the list
 * of candidate branches, and derives the branch location from the project's own location.
 * DetermineConflictedFilePaths only fills the conflict paths when IsProjectFileConflicted is
 * already set.
 */
using SharpSvn;
using Zenranix.Modeler.Core;
using System.Collections.Generic;
using Zenranix.Modeler.Storage.Mpr;

namespace Zenranix.Modeler.VersionControl
{
	internal abstract class RevMergeUpdateState
	{
		protected RevMergeUpdateState(IProject project)
		{
			Project = project;

			ConflictedFilePaths = new List<string>();
		}

		public IProject Project { get; private set; }
		public MprInfo BaseMpr { get; set; }
		public List<string> ConflictedFilePaths { get; private set; }
		public bool IsProjectFileConflicted { get; set; }
		public string ConflictBaseFilePath { get; set; }
		public string ConflictHeadFilePath { get; set; }

		/// <summary>
		/// Asks SvnUtil for the mine and theirs copies of the conflicted project file; mine becomes
		/// the base path and theirs the head path. When the flag is false, both paths keep their
		/// earlier values.
		/// </summary>
		public void DetermineConflictedFilePaths()
		{
			if (IsProjectFileConflicted)
			{
				string mineFilePath, theirsFilePath;
				string sourcePath = Project.FilePath;
				SvnUtil.GetConflictedFilePaths(sourcePath, out mineFilePath, out theirsFilePath);

				ConflictBaseFilePath = mineFilePath;
				ConflictHeadFilePath = theirsFilePath;
			}
		}
	}

	internal class RevUpdateState : RevMergeUpdateState
	{
		public RevUpdateState(IProject project)
			: base(project)
		{
		}

		public long Revision { get; set; }
		public long OldRevision { get; set; }
		public long NewRevision { get; set; }
	}

	internal class RevMergeState : RevMergeUpdateState
	{
		public RevMergeState(IProject project, MergeType mergeType)
			: base(project)
		{
			MergeType = mergeType;
			Branches = new List<IRevLine>();
		}

		public MergeType MergeType { get; private set; }
		public long StartRevision { get; set; }
		public long EndRevision { get; set; }
		public List<IRevLine> Branches { get; private set; }
		public IRevLine Branch { get; set; }

		/// <summary>
		/// Computed on each read, so it follows the current Branch, which must be set before this
		/// is used.
		/// </summary>
		public IRevLocation BranchLocation { get { return Project.RevLocation.WithBranch(Branch); } }
	}
}
