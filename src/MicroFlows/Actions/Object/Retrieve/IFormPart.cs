/*
 * A form section that adds controls to a group and has a bool BeforeCommit hook.
 */
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve
{
	public interface IFormPart
	{
		void CollectControls(IGroup grp);

		bool BeforeCommit();
	}
}
