/*
 * Presents one secured document's allowed module roles for editing and tells whether the document
 * is public. Every access wraps the document's AllowedRoleIds in a fresh SimpleUndoAwareList bound
 * to the document, and all reads and changes go through that wrapper. The set of public ids comes
 * from the caller and is only read here.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Undo;

namespace Zenranix.Modeler.Security
{
    public class AccessRow
    {
        private readonly HashSet<IIdentifier> publicIds;
        private readonly ISecuredDocument document;

        public AccessRow(HashSet<IIdentifier> publicIds, ISecuredDocument document)
        {
            this.publicIds = publicIds;
            this.document = document;
        }

        private IList<ModuleRoleIdentifier> AllowedRoleIds()
        {
            return new SimpleUndoAwareList<ModuleRoleIdentifier>(document, document.AllowedRoleIds);
        }

        public ISecuredDocument Document
        {
            get { return document; }
        }

        public ReadOnlyList<ModuleRoleIdentifier> ModuleRoles
        {
            get { return AllowedRoleIds().ReadOnly(); }
        }

        /// <summary>
        /// Public means the document's identifier is in the supplied set; granted roles do not
        /// affect it.
        /// </summary>
        public bool IsPublic
        {
            get { return publicIds.Contains(Document.Identifier); }
        }

        public bool HasModuleRole(ModuleRole moduleRole)
        {
            return AllowedRoleIds().Contains(moduleRole.Identifier);
        }

        /// <summary>
        /// Adds only when the role is absent and removes only when it is present, so no duplicate
        /// is added from here and repeated calls change nothing.
        /// </summary>
        internal void GrantModuleRole(ModuleRole moduleRole, bool grant)
        {
            if (!grant && AllowedRoleIds().Contains(moduleRole.Identifier))
            {
                Remove(moduleRole);
            }
            else if (grant && !AllowedRoleIds().Contains(moduleRole.Identifier))
            {
                AllowedRoleIds().Add(moduleRole.Identifier);
            }
        }

        internal void Remove(ModuleRole moduleRole)
        {
            AllowedRoleIds().Remove(moduleRole.Identifier);
        }

        internal void Rename(ModuleRoleIdentifier oldId, ModuleRoleIdentifier newId)
        {
            // Maps each id through the lambda, so every entry equal to oldId becomes newId and all
            // other entries stay.
            AllowedRoleIds().DestructiveSelect(id => id.Equals(oldId) ? newId : id);
        }

        public override string ToString()
        {
            return "AccessRow for " + Description.TypeAndName(document);
        }
    }
}
