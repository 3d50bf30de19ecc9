using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Security
{
    /// <summary>
    /// Extension helpers for secured documents. They test whether a document's allowed roles
    /// overlap a user role's module roles, compute the allowed user roles for the document's
    /// project, and report an error when allowed roles point outside the document's module.
    /// </summary>
    public static class SecuredDocumentUtil
    {
        public static bool OverlapsWithUserRole(this ISecuredDocument document, IUserRole userRole)
        {
            // A null document gives false. A null userRole is not guarded.
            return document != null && document.AllowedRoleIds.OverlapsWith(userRole.ModuleRoleIds);
        }

        public static IList<UserRoleIdentifier> GetAllowedUserRoleIds(this ISecuredDocument document)
        {
            return UserRole.ComputeAllowedUserRoles(document.GetProject(), document.AllowedRoleIds);
        }

        public static void CheckAllowedRolesValid(ISecuredDocument securedDocument, Problems problems)
        {
            var module = securedDocument.GetModule();
            // Resolves each allowed role's parent module against the document. A role from another
            // module triggers the error, and an empty list never does.
            if (securedDocument.AllowedRoleIds.Any(moduleRoleId => !moduleRoleId.ParentId.Resolve<IModule>(securedDocument).Equals(module)))
            {
                // Only one error is added, however many roles are foreign.
                problems.AddError("Please re-select allowed roles.").At(securedDocument);
            }
        }
    }
}
