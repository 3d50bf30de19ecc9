/*
 * A named document with a project context that lists the module roles allowed on it. It checks its
 * own security against an ISecurityCheckInfo.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.Security
{
    public interface ISecuredDocument : INamedDocument, IHasContext
    {
        /// <inheritdoc cref="SecuredDocument.AllowedRoleIds"/>
        IList<ModuleRoleIdentifier> AllowedRoleIds { get; }

        void CheckSecurity(ISecurityCheckInfo info);
    }
}
