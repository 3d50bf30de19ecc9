/*
 * Models one access rule on an entity: the module roles it applies to, create and delete flags, a
 * default for new member rights, rights per member and an optional XPath constraint, each value
 * held in an UndoAware wrapper. The rule does not keep its member rights in step with the entity
 * by itself; outside code calls AreMemberAccessesUpToDate and then UpdateMemberAccesses, which
 * rebuilds the list from the entity's attributes and associations and keeps the rights already
 * set. Check reports errors only at the strictest security level and passes per-member checks on
 * to MemberAccess.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.XPathConstraints;

namespace Zenranix.Modeler.DomainModels
{
    [FocusObject]
    [ModelClass("DomainModels", "AccessRule", IndependentProperties = true)]
    [DebuggerDisplay("AccessRule for '{Container.Identifier}'")]
    public class AccessRule : DocumentObject<IAccessRuleContainer>, IXPathConstraintContextProvider, IHasCheck, IPostprocess
    {
        /// <summary>
        /// Defaults to an empty string in the constructor.
        /// </summary>
        readonly UndoAware<string> _documentation;

        /// <summary>
        /// Stored identifiers rather than resolved roles; ModuleRoles resolves them on each read,
        /// so a renamed role needs RenameModuleRole to update this list.
        /// </summary>
        readonly UndoAwareList<ModuleRoleIdentifier> moduleRoleIds;
        
        /// <summary>
        /// Create and delete both start false, so a new rule grants nothing until it is edited.
        /// </summary>
        readonly UndoAware<bool> _allowCreate;
        readonly UndoAware<bool> _allowDelete;
        /// <summary>
        /// Rights given to a MemberAccess when it is first created for a member by
        /// UpdateMemberAccesses; changing it later does not touch existing accesses.
        /// </summary>
        readonly UndoAware<MemberAccessRights> _defaultMemberAccessRights;
        readonly UndoAwareList<MemberAccess> memberAccesses;
        
        /// <summary>
        /// Null means no constraint; Check and Postprocess skip it in that case.
        /// </summary>
        readonly UndoAware<XPathConstraint> _constraint;

        public AccessRule(IAccessRuleContainer container)
            : base(container)
        {
            _documentation = new UndoAware<string>(this, "");

            moduleRoleIds = new UndoAwareList<ModuleRoleIdentifier>(this);
            
            _allowCreate = new UndoAware<bool>(this, false);
            _allowDelete = new UndoAware<bool>(this, false);
            _defaultMemberAccessRights = new UndoAware<MemberAccessRights>(this, MemberAccessRights.None);
            memberAccesses = new UndoAwareList<MemberAccess>(this);
            _constraint = new UndoAware<XPathConstraint>(this, null);
        }

        [ModelProperty("AllowedModuleRoles", RetentionType.Persistent)]
        protected UndoAwareList<ModuleRoleIdentifier> DbModuleRoleIds => moduleRoleIds;

        public IEnumerable<ModuleRole> ModuleRoles => moduleRoleIds.Select(id => id.Resolve<ModuleRole>(this));
        public ReadOnlyList<ModuleRoleIdentifier> ModuleRoleIds => moduleRoleIds.ReadOnly();

        /// <summary>
        /// Computed on every read from the project and the current module role ids, so the result
        /// is a fresh list each time.
        /// </summary>
        [ModelProperty("AllowedUserRoles", RetentionType.Unknown)]
        public List<UserRoleIdentifier> AllowedUserRoles => UserRole.ComputeAllowedUserRoles(GetProject(), ModuleRoleIds).ToList();

        [ModelProperty("Documentation", RetentionType.Persistent)]
        public string Documentation
        {
            get { return _documentation.Value; }
            set { UndoManager.PropDo(this, "description", () => _documentation.Value = value); }
        }

        [ModelProperty("AllowCreate", RetentionType.Reference)]
        public bool AllowCreate
        {
            get { return _allowCreate.Value; }
            set { UndoManager.PropDo(this, "allow create", () => _allowCreate.Value = value); }
        }

        [ModelProperty("AllowDelete", RetentionType.Reference)]
        public bool AllowDelete
        {
            get { return _allowDelete.Value; }
            set { UndoManager.PropDo(this, "allow delete", () => _allowDelete.Value = value); }
        }

        [ModelProperty("DefaultMemberAccessRights", RetentionType.Persistent)]
        public MemberAccessRights DefaultMemberAccessRights
        {
            get { return _defaultMemberAccessRights.Value; }
            set { UndoManager.PropDo(this, "default member access rights", () => _defaultMemberAccessRights.Value = value); }
        }

        /// <summary>
        /// True when any member has rights above None; used both by Check and to decide whether
        /// file document attributes need read access.
        /// </summary>
        bool AtLeastOneMemberReadable => memberAccesses.Any(m => m.AccessRights > MemberAccessRights.None);

        [ModelProperty("MemberAccesses", RetentionType.Reference, Mergeable = true)]
        protected UndoAwareList<MemberAccess> DbMemberAccesses => memberAccesses;

        public ReadOnlyList<MemberAccess> MemberAccesses => memberAccesses.ReadOnly();

        /// <summary>
        /// Orders accesses by the entity's member order rather than list order; members without an
        /// access are skipped, and accesses for members no longer on the entity are left out. For
        /// example, members [Name, Owner] with accesses [Owner, Old] give [Owner].
        /// </summary>
        public IEnumerable<MemberAccess> GetSortedMemberAccesses()
        {
            var accessesInOrder = new List<MemberAccess>();
            foreach (var memberId in GetMembersForWhichToDefineAccess())
            {
                MemberAccess access = memberAccesses.FirstOrDefault(ma => memberId.Equals(ma.MemberId));
                if (access != null)
                    accessesInOrder.Add(access);
            }

            return accessesInOrder.ReadOnly();
        }

        [ModelProperty("XPathConstraint", RetentionType.Reference)]
        public XPathConstraint Constraint
        {
            get { return _constraint.Value; }
            // The equality check skips the PropDo call when the same constraint is assigned again.
            set
            {
                if (_constraint.Value == value)
                    return;

                UndoManager.PropDo(this, "constraint", () => _constraint.Value = value);
            }
        }

        [UIContainer]
        public IEntity UIContainer => Container.GetEntity();

        public XPathConstraintContext GetXPathConstraintContext()
        {
            return new XPathConstraintContext(Container.GetEntity(), false /*'new'*/, this);
        }

        public void AddModuleRoleId(ModuleRoleIdentifier moduleRoleIdentifier)
        {
            UndoManager.Do(this, "add module role", () => moduleRoleIds.Add(moduleRoleIdentifier));
        }

        /// <summary>
        /// Replaces the whole list in one PropDo call, so the clear and the add are a single
        /// change.
        /// </summary>
        internal void SetModuleRoleIds(IEnumerable<ModuleRoleIdentifier> newModuleRoleIds)
        {
            UndoManager.PropDo(this, "module roles", () =>
                {
                    moduleRoleIds.Clear();
                    moduleRoleIds.AddRange(newModuleRoleIds);
                });
        }

        /// <summary>
        /// AccessRule does not create and delete the MemberAccess instances itself. This is a method that is triggered from outside when
        /// appropriate.
        /// </summary>
        internal bool AreMemberAccessesUpToDate()
        {
            // Compares the expected member ids with those that have an access, using
            // UnorderedEquals, so the order of the stored list does not affect the result.
            return GetMembersForWhichToDefineAccess().UnorderedEquals(memberAccesses.Select(access => access.MemberId));
        }

        /// <summary>
        /// AccessRule does not create and delete the MemberAccess instances itself. This is a method that is triggered from outside when
        /// appropriate.
        /// </summary>
        internal void UpdateMemberAccesses()
        {
            // The list is built before the Do block because GetMemberAccess looks up existing
            // accesses in memberAccesses; after the Clear it would find none, and every member
            // would be reset to DefaultMemberAccessRights.
            var newMemberAccesses = GetMembersForWhichToDefineAccess().Select(GetMemberAccess).ToList();
            UndoManager.Do(this, "update object access", () =>
                                                                 {
                                                                     memberAccesses.Clear();
                                                                     memberAccesses.AddRange(newMemberAccesses);
                                                                     // Runs after AddRange so it sees the rebuilt list,
                                                                     // including new accesses created with None rights.
                                                                     FixFileDocumentAccess();
                                                                 });
        }

        /// <summary>
        /// Collects the inherited attributes and the Reference and ReferenceSet associations of the
        /// entity in the normal direction. Members owned by System.User are left out unless the
        /// rule is on System.User itself. Distinct drops duplicate ids, and attributes come before
        /// associations.
        /// </summary>
        IEnumerable<Identifier> GetMembersForWhichToDefineAccess()
        {
            IEntity systemUser = SystemModule.UserId.Resolve<IEntity>(this);
            IEnumerable<AttributeIdentifier> attributeIds = from attr in Container.GetEntity().GetAttributes(true, true)
                                                            where Container == systemUser || attr.Container != systemUser // Do not allow rights on System.UserRoles etc
                                                            select attr.Identifier;
            IEnumerable<AssociationIdentifier> associationIds = from assoc in Container.GetEntity().GetAssociations(true, AssociationDirection.Normal,
                                                                                          AssociationType.Reference | AssociationType.ReferenceSet)
                                                                where Container == systemUser || assoc.Parent != systemUser // Do not allow rights on System.UserRoles etc
                                                                select assoc.Identifier;
            return from id in (attributeIds.Concat(associationIds.Cast<Identifier>())).Distinct()
                   select id;
        }

        MemberAccess GetMemberAccess(Identifier memberIdentifier)
        {
            // Reuses an existing access so its rights survive a rebuild; only members without one
            // get a new access.
            MemberAccess memberAccess = memberAccesses.FirstOrDefault(m => object.Equals(m.MemberId, memberIdentifier));
            if (memberAccess == null)
            {
                memberAccess = new MemberAccess(this, memberIdentifier);
                // Set through the AccessRights property, so a ReadWrite default becomes ReadOnly
                // for an attribute that cannot be written.
                memberAccess.AccessRights = DefaultMemberAccessRights;
            }
            return memberAccess;
        }
        /// <summary>
        /// Matches on the resolved member rather than on the identifier.
        /// </summary>
        MemberAccess FindMemberAccess(IIdentifiable member)
        {
            return memberAccesses.FirstOrDefault(m => object.Equals(m.Member, member));
        }

        public void Postprocess()
        {
            if (Constraint != null)
                Constraint.PostProcess(GetXPathConstraintContext());
        }

        internal void CollectUsages(Usages usages)
        {
            foreach (ModuleRoleIdentifier moduleRoleId in moduleRoleIds)
                usages.AddUsage(this, moduleRoleId);
            foreach (MemberAccess memberAccess in memberAccesses)
                memberAccess.CollectUsages(usages);
            if (Constraint != null)
                Constraint.CollectUsages(this, "XPath constraint", usages);
        }

        public void Check(Problems problems)
        {
            // Any other security level skips every check below, member checks included.
            if (GetProject().Security.SecurityLevel != Projects.Security.SecurityLevel.CheckEverything)
                return;

            if (moduleRoleIds.Count == 0)
                problems.AddError("No module role(s) selected.").At(this);
            // A rule with no create, no delete and no member above None grants nothing.
            if (!AllowCreate && !AllowDelete && !AtLeastOneMemberReadable)
                problems.AddError("No access rights granted.").At(this);
            if (!AllowDelete && !AtLeastOneMemberReadable && Constraint != null)
                problems.AddError("Constraint is set even though no read, change or delete access is granted.").At(this);
            if (Constraint != null)
            {
                // Only one of the two errors is reported: a non-persistable entity stops the
                // constraint's own check.
                if (!Container.GetEntity().Persistable)
                    problems.AddError("An XPath constraint on an access rule on {0} is not allowed, because it is not persistable.", Description.TypeAndName(Container.GetEntity(), true, true));
                else
                    Constraint.Check(problems, this);
            }

            // Each selected role must come from the same module as the entity.
            if (ModuleRoles.Any(mr => !mr.GetModule().Equals(Container.GetEntity().GetModule())))
                problems.AddError("Please re-select module roles.").At(this);

            foreach (MemberAccess access in MemberAccesses)
                access.Check(problems);
        }

        /// <summary>
        /// Old security stuff: earlier you had to manually grant read access on System.FileDocument.FileID, and this
        /// method is meant to help convert older projects.
        /// </summary>
        internal void FixFileDocumentAccess()
        {
            // Applies only to entities that specialize System.FileDocument and already have some
            // readable member. It raises the four system file attributes from None to ReadOnly and
            // leaves higher rights unchanged.
            IEntity sysFileDocument = SystemModule.FileDocumentId.Resolve<IEntity>(this);
            if (Container.GetEntity().IsSpecializationOf(sysFileDocument) && AtLeastOneMemberReadable)
            {
                EnsureReadAccess(SystemModule.FileDocumentFileIDId.Resolve<IAttr>(this));
                EnsureReadAccess(SystemModule.FileDocumentHasContentsId.Resolve<IAttr>(this));
                EnsureReadAccess(SystemModule.FileDocumentDeleteAfterDownloadId.Resolve<IAttr>(this));
                EnsureReadAccess(SystemModule.FileDocumentNameId.Resolve<IAttr>(this));
            }
        }

        void EnsureReadAccess(IAttr attribute)
        {
            MemberAccess ma = FindMemberAccess(attribute);
            // Does nothing when the attribute has no access yet or already has rights above None.
            if (ma != null && ma.AccessRights == MemberAccessRights.None)
                ma.AccessRights = MemberAccessRights.ReadOnly;
        }

        internal void RemoveModuleRole(ModuleRole role)
        {
            // Removes the identifier directly on the list, outside any UndoManager call.
            moduleRoleIds.Remove(role.Identifier);
        }

        internal bool RenameModuleRole(ModuleRoleIdentifier oldId, ModuleRoleIdentifier newId)
        {
            bool result = false;
            // Replaces each occurrence in place and keeps the order: [A, B] renamed A to C gives
            // [C, B] and returns true, while an oldId not in the list leaves it unchanged and
            // returns false.
            moduleRoleIds.DestructiveSelect(id =>
                {
                    if (id.Equals(oldId))
                    {
                        result = true;
                        return newId;
                    }
                    return id;
                });
            return result;
        }

        /// <summary>
        /// Each value goes through the AccessRights setter, so setting ReadWrite leaves ReadOnly on
        /// attributes that cannot be written.
        /// </summary>
        internal void SetAllMemberAccess(MemberAccessRights newAccessRights)
        {
            foreach (MemberAccess ma in MemberAccesses)
                ma.AccessRights = newAccessRights;
        }

        public bool Edit(bool isNew)
        {
            // Returns the result of ShowDialogInTransaction for the form opened on this rule.
            return FormSpecUtil.ShowDialogInTransaction(new AccessRuleForm(this, isNew), this, "edit access rule");
        }
    }
}
