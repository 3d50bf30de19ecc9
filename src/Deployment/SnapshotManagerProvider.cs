/*
 * Hands out the GUI deployer's snapshot manager, or null when no GUI instance exists.
 */
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Deployment
{
	internal class SnapshotManagerProvider : ISnapshotManagerProvider
	{
		public ISnapshotManager GetSnapshotManager()
		{
			return ModelerGui.Instance == null ? null : ModelerGui.Instance.Deployer.SnapshotManager;
		}
	}
}
