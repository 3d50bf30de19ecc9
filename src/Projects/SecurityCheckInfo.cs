/*
 * Runs security checks for one user role across a set of documents and records each failure as a
 * problem. Callers queue documents with AddWorkItem and then call DoWork, and the walk passes this
 * object to each document's CheckSecurity. Member access results are cached per entity and member,
 * with read and write kept apart, so a denied member is reported only once. A module in which the
 * role has no module role is reported once per module. Error details include the walk's current
 * trace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Projects
{
    public class SecurityCheckInfo : ISecurityCheckInfo
    {
        private readonly Problems problems;
        private readonly IUserRole userRole;
        private readonly ProjectDocumentTreeWalk treeWalk;
        /// <summary>
        /// For each entity, maps member ids to cached access results; read and write live in
        /// separate maps because a member can be readable but not writable.
        /// </summary>
        private readonly Dictionary<IEntity, Dictionary<Identifier, bool>> visitedReadMemberIds;
        private readonly Dictionary<IEntity, Dictionary<Identifier, bool>> visitedWriteMemberIds;
        /// <summary>
        /// Modules already reported for lacking a module role, so the same module error is not
        /// added again.
        /// </summary>
        private readonly HashSet<IModule> reportedModules;

        public SecurityCheckInfo(Problems problems, IUserRole userRole)
        {
            this.problems = problems;
            this.userRole = userRole;

            // The walk callback casts every document to ISecuredDocument; work items enter only
            // through the AddWorkItem overloads, which take that type.
            treeWalk = new ProjectDocumentTreeWalk((doc, walk) => ((ISecuredDocument)doc).CheckSecurity(this));
            visitedReadMemberIds = new Dictionary<IEntity, Dictionary<Identifier, bool>>();
            visitedWriteMemberIds = new Dictionary<IEntity, Dictionary<Identifier, bool>>();
            reportedModules = new HashSet<IModule>();
        }

        public IUserRole UserRole
        {
            get { return userRole; }
        }

        private string CurrentTrace
        {
            get { return treeWalk.CurrentTrace; }
        }

        public void AddWorkItem([NotNull] ISecuredDocument document, string trace)
        {
            treeWalk.AddWorkItem(document, trace);
        }

        public void AddWorkItem([NotNull] ISecuredDocument document, IDocumentObject trace)
        {
            treeWalk.AddWorkItem(document, Description.TypeAndName(trace, false, true));
        }

        public bool CheckMemberAccess(IDocumentObject errorSource, string propertyName, IEntity entity, Identifier memberId, bool write = false)
        {
            IModule module = entity.GetModule();
            ModuleIdentifier moduleId = module.Identifier;

            // The role needs at least one module role whose parent is the entity's module;
            // otherwise every member of that module is denied, and this outcome is not cached.
            if (!UserRole.ModuleRoleIds.Any(mri => mri.ParentId.Equals(moduleId)))
            {
                ReportModule(module, memberId, errorSource, propertyName);
                return false;
            }

            Dictionary<IEntity, Dictionary<Identifier, bool>> visitedMemberIds = write ? visitedWriteMemberIds : visitedReadMemberIds;
            // A cached answer returns without adding another error, so a denied member is reported
            // only on its first check.
            if (visitedMemberIds.ContainsKey(entity) && visitedMemberIds[entity].ContainsKey(memberId))
            {
                return visitedMemberIds[entity][memberId];
            }

            bool check = entity.IsMemberAccessable(UserRole, memberId, write);
            if (!visitedMemberIds.ContainsKey(entity))
            {
                visitedMemberIds[entity] = new Dictionary<Identifier, bool>();
            }
            // Add cannot collide here, because the member was shown to be absent above.
            visitedMemberIds[entity].Add(memberId, check);

            if (!check)
            {
                string memberType = memberId is AttributeIdentifier ? "attribute '" + memberId.Name + "'" : "association '" + memberId.Name + "'";

                // Placeholders are {0} member kind and name, {1} entity, {2} user role and {3}
                // 'read' or 'write'; the error points both at the referring property and at the
                // entity's access rules.
                problems.AddError("No {3} access to {0} in {1} for {2}.",
                    memberType, Description.TypeAndName(entity), Description.TypeAndName(UserRole), write ? "write" : "read")
                    .At(errorSource, propertyName)
                    .At(entity, "AccessRules")
                    .Details("Path to page: " + CurrentTrace);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds at most one error per module; later calls for the same module do nothing, even when
        /// they come from another source.
        /// </summary>
        private void ReportModule(IModule module, Identifier accessObjId, IDocumentObject errorSource, string propertyName)
        {
            if (!reportedModules.Contains(module))
            {
                problems.AddError("{0}: {1} has no module role in {2}.", Description.TypeAndName(accessObjId, false, true), Description.TypeAndName(UserRole), Description.TypeAndName(module))
                    .At(errorSource, propertyName)
                    .At(UserRole)
                    .Details("Path to page: " + CurrentTrace);
                reportedModules.Add(module);
            }
        }

        /// <summary>
        /// Runs the tree walk over the documents queued through AddWorkItem.
        /// </summary>
        public void DoWork()
        {
            treeWalk.DoWork();
        }
    }
}
