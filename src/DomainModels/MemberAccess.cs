/*
 * Holds the access rights one access rule grants on one attribute or association, identified by
 * its member id. The AccessRights setter downgrades ReadWrite to ReadOnly when the attribute
 * cannot be written, and Check reports a stored ReadWrite that CheckWrite rejects. The id is
 * stored once and persisted through one of two typed properties, depending on whether it
 * identifies an attribute or an association.
 */
using System.Diagnostics;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels
{
    [ModelClass("DomainModels", "MemberAccess")]
    [DebuggerDisplay("MemberAccess for '{MemberId}'")]
    public class MemberAccess : DocumentObject<AccessRule>
    {
        readonly UndoAware<Identifier> _memberId;
        readonly UndoAware<MemberAccessRights> _accessRights;

        public MemberAccess(AccessRule container, Identifier memberId)
            : base(container)
        {
            _memberId = new UndoAware<Identifier>(this, memberId);
            // New accesses start at None; AccessRule sets the default after construction.
            _accessRights = new UndoAware<MemberAccessRights>(this, MemberAccessRights.None);
        }

        /// <summary>
        /// Leaves the member id null until the DbAttributeId or DbAssociationId setter assigns it.
        /// </summary>
        [UsedImplicitly]
        MemberAccess(AccessRule container)
            : this(container, null)
        {
        }

        /// <summary>
        /// <see cref="Attr"/> or <see cref="Association"/>
        /// </summary>
        public INamedObject Member => MemberId.ResolveUntyped(this);

        public Identifier MemberId => _memberId.Value;

        [ModelProperty("Attribute", RetentionType.Reference)]
        public AttributeIdentifier DbAttributeId
        {
            // Null when the member is an association, so only one of the two persisted properties
            // has a value.
            get { return MemberId as AttributeIdentifier; }
            protected set
            {
                // Null values are ignored, so assigning the empty one of the pair cannot clear an
                // id set by the other. Both setters write _memberId directly, without UndoManager.
                if (value != null)
                    _memberId.Value = value;
            }
        }

        [ModelProperty("Association", RetentionType.Reference)]
        public AssociationIdentifier DbAssociationId
        {
            get { return MemberId as AssociationIdentifier; }
            protected set
            {
                if (value != null)
                    _memberId.Value = value;
            }
        }

        [ModelProperty("AccessRights", RetentionType.Reference)]
        internal MemberAccessRights DbAccessRights
        {
            get { return _accessRights.Value; }
            set { UndoManager.PropDo(this, "access rights", () => _accessRights.Value = value); }
        }

        /// <summary>
        /// Goes through DbAccessRights for storage, so the PropDo label there applies to changes
        /// made here too.
        /// </summary>
        public MemberAccessRights AccessRights
        {
            get { return DbAccessRights; }
            set
            {
                // For example, ReadWrite on an attribute whose CanWrite fails is stored as
                // ReadOnly, while None and ReadOnly pass unchanged.
                if (value == MemberAccessRights.ReadWrite && !CanWrite())
                    value = MemberAccessRights.ReadOnly;
                DbAccessRights = value;
            }
        }

        [UIContainer]
        public AccessRule UIContainer => Container;

        /// <summary>
        /// Returns the referenced attribute, or null if there is no attribute (maybe it has already been removed).
        /// </summary>
        [CanBeNull]
        public IAttr GetAttribute()
        {
            // The as cast yields null for an association id.
            return (MemberId as AttributeIdentifier).ApplyResolve<IAttr>(this);
        }

        internal void CollectUsages(Usages usages)
        {
            usages.AddUsage(this, MemberId).RelevantToUser(false);
        }

        internal void Check(Problems problems)
        {
            var result = CheckWrite();
            if (result.Failed)
                problems.AddError(result).At(this);
        }

        /// <summary>
        /// Only ReadWrite on a resolved attribute is tested; associations and other rights always
        /// succeed. The failure message includes the attribute's own error text.
        /// </summary>
        public Result CheckWrite()
        {
            var attribute = GetAttribute();
            if (attribute != null && AccessRights == MemberAccessRights.ReadWrite)
            {
                var result = attribute.CanWrite();
                if (!result.Successful)
                    return Result.Failure("Attribute '{0}' cannot have write rights because it {1}.", attribute.Name, result.ErrorMessage);
            }
            return Result.Success();
        }

        /// <summary>
        /// This method is used by the modeler UI to allow or disallow 'write' access rights radio button.
        /// </summary>
        public bool CanWrite()
        {
            var attribute = GetAttribute();
            // True for associations and for ids that no longer resolve, since there is no
            // attribute to refuse write access.
            return attribute == null || attribute.CanWrite().Successful;
        }
    }
}
