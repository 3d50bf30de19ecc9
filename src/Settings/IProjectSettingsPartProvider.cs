/*
 * Creates a settings part for a project settings object and adds the part's form controls to a
 * group.
 */
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Settings
{
    public interface IProjectSettingsPartProvider
    {
        ProjectSettingsPart CreatePart(IProjectSettings container);

        void CollectControls(IProjectSettings projectSettings, IGroup grp);
    }
}
