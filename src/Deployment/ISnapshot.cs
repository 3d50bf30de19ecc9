/*
 * A project snapshot that can be taken, reset, or used to calculate changes. Progress reporting is
 * optional, and both calls that take a project return a bool.
 */
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Deployment
{
    public interface ISnapshot
    {
		bool TakeSnapshot(IProject project, IProgressInfo progressInfo = null);
		void Reset();
		bool CalculateChanges(IProject project, IProgressInfo progressInfo = null);
    }
}
