/*
 * Adds its controls to a form group and applies them to NewProjectState.
 */
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Main.NewProject
{
	public interface INewProjectConfiguration
	{
		void ApplyToProject(NewProjectState state);
		void CollectControls(IGroup grp);
	}
}
