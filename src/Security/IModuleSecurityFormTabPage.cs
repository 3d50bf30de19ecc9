/*
 * A tab page on the module security form. It adds its controls to a TabPageSpec, in either
 * editable or read-only form. It is also notified when module roles are added, renamed, duplicated
 * or deleted, and when the page is shown.
 */
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Security
{
    public interface IModuleSecurityFormTabPage
    {
        void CollectControls(TabPageSpec tabControl, bool editable);

        void RenameModuleRole(ModuleRoleIdentifier oldModuleRoleIdentifier, ModuleRoleIdentifier identifier);

        void DuplicateModuleRole(ModuleRole original, ModuleRole newModuleRole);

        void DeleteModuleRole(ModuleRole role);

        void AddModuleRole(ModuleRole role);

        void Shown();
    }
}
