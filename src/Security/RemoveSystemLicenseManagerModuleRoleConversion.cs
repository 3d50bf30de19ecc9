using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects.Conversions;

namespace Zenranix.Modeler.Security
{
    internal class RemoveSystemLicenseManagerModuleRoleConversion : IOneTimeConversion
    {
        public string Name { get { return "RemoveSystemLicenseManagerModuleRoleConversion"; } }

        /// <summary>
        /// Takes the module role id parsed from "System.LicenseManager" out of every user role's
        /// database module role ids. Roles that never held it get back an equal list.
        /// </summary>
        public void Convert(IProject project)
        {
            var systemLicenseManagerId = ModuleRoleIdentifier.FromString("System.LicenseManager");
            foreach (var userRole in project.Security.UserRoles)
            {
                var dbModuleRoleIds = userRole.DbModuleRoleIds;
                // ToList materializes the filtered ids, so SetModuleRoleIds gets a fixed list
                // rather than a lazy query over DbModuleRoleIds.
                var newRoleIds = dbModuleRoleIds.Where(mrid => !mrid.Equals(systemLicenseManagerId)).ToList();
                userRole.SetModuleRoleIds(newRoleIds);
            }
        }
    }
}
