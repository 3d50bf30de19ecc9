/*
 * Coordinates a fixed set of snapshot components for the project that is currently open in the
 * modeler. It tracks the project through the GUI's open and close events, and a close also resets
 * every snapshot. TakeSnapshot and CalculateChanges call each snapshot in injection order, passing
 * the current project, and stop at the first one that reports failure.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Utility.Progress;
using IProject = Zenranix.Modeler.Core.IProject;

namespace Zenranix.Modeler.Deployment
{
	public class SnapshotManager : ISnapshotManager
	{
		private IProject project;
		private readonly List<ISnapshot> snapshots;

		public SnapshotManager(IModelerGui modelerGui, IEnumerable<ISnapshot> snapshots)
		{
			modelerGui.ProjectOpened += OnProjectOpened;
			modelerGui.ProjectClosed += OnProjectClosed;
			this.snapshots = snapshots.ToList();

		}

		private void OnProjectOpened(IProject openedProject)
		{
			SetProject(openedProject);
		}

		/// <summary>
		/// The project is cleared before Reset, so snapshots are reset while no project is set.
		/// </summary>
		private void OnProjectClosed(IProject closedProject, bool isModelerClosing)
		{
			project = null;
			Reset();
		}

		internal void SetProject(IProject openedProject)
		{
			project = openedProject;
		}

		/// <summary>
		/// The loop stops at the first failure, which leaves the later snapshots without a new
		/// snapshot. The failure is not reported to the caller.
		/// </summary>
		public void TakeSnapshot(IProgressInfo progressInfo = null)
		{
			foreach (var snapshot in snapshots)
			{
				bool success = snapshot.TakeSnapshot(project, progressInfo);
				if (!success)
				{
					break;
				}
			}
		}

		private void Reset()
		{
			foreach (var snapshot in snapshots)
			{
				snapshot.Reset();
			}
		}

		public bool CalculateChanges(IProgressInfo progressInfo = null)
		{
			foreach (var snapshot in snapshots)
			{
				bool success = snapshot.CalculateChanges(project, progressInfo);
				if (!success)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// First throws InvalidOperationException when no registered snapshot is of type T.
		/// </summary>
		public T GetSnapshot<T>() where T : ISnapshot
		{
			return snapshots.OfType<T>().First();
		}
	}
}
