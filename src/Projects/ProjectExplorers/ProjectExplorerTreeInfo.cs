/*
 * Snapshot of project facts shared by explorer nodes while they are built: the project, whether it
 * is versioned, and version-control status items grouped by unit Guid.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.VersionControl.Status;

namespace Zenranix.Modeler.Projects.ProjectExplorers
{
	public class ProjectExplorerTreeInfo
	{
		public ProjectExplorerTreeInfo(IProject project) {
			Project = project;
			IsVersioned = project.IsVersioned;
			// This stays empty when there is no status cache, so lookups need no null check.
			StatusItems = new Wintellect.PowerCollections.MultiDictionary<Guid, ProjectStatusItem>(true);
			if (project.RevStatusCache != null)
			StatusItems = project.RevStatusCache.Items.ToMultiDictionary(i => i.UnitID);
		}

		public IProject Project { get; private set; }

		public bool IsVersioned { get; private set; }

		public Wintellect.PowerCollections.MultiDictionary<Guid, ProjectStatusItem> StatusItems { get; private set; }
	}
}
