/*
 * Unlike ISnapshot, the manager takes snapshots and calculates changes without a project argument,
 * and it fetches a snapshot by its ISnapshot type. An internal provider hands out the manager.
 */
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Deployment
{
    public interface ISnapshotManager
    {
		void TakeSnapshot(IProgressInfo progressInfo = null);
		bool CalculateChanges(IProgressInfo progressInfo = null);
		T GetSnapshot<T>() where T : ISnapshot;
    }

    internal interface ISnapshotManagerProvider
    {
		ISnapshotManager GetSnapshotManager();
    }
}
