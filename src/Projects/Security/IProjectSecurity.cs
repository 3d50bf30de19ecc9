using System.Collections.Generic;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Projects.Security
{
    /// <summary>
    /// Instead of implementing this interface, you can also create your own security schema type by subclassing ProjectSecurity
    /// </summary>
    public interface IProjectSecurity : IStorageUnit
    {
        /// <summary>
        /// Sets how far security checks go; see SecurityLevel.
        /// </summary>
        SecurityLevel SecurityLevel { get; set; }

        bool CheckSecurity { get; }

        IEnumerable<UserRole> UserRoles { get; }

        /// <summary>
        /// Returns a list, so a given name may match more than one role.
        /// </summary>
        IList<UserRole> UserRolesByName(string name);

        bool IsSsoEnabled { get; }

        string AdminUserName { get; }

        string AdminUserRoleName { get; }

        /// <summary>
        /// Holds the admin password; the old hash is kept apart in OldAdminPasswordHash.
        /// </summary>
        string AdminPassword { get; set; }

        string OldAdminPasswordHash { get; set; }

        /// <summary>
        /// Access rules for file documents; images have their own container.
        /// </summary>
        IAccessRuleContainer FileDocumentAccess { get; }

        IAccessRuleContainer ImageAccess { get; }

        /// <summary>
        /// Applies the access rules held in the containers above.
        /// </summary>
        void ApplyAccessRules();
    }
}
