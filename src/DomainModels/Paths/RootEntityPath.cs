/*
 * Represents a path that names one entity and has no steps; that entity is both its end point and
 * its only identifier. Security and association-type checks always pass, and equality and hashing
 * go through the resolved entity rather than the raw identifier.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.DomainModels.Paths
{
    public class RootEntityPath : EntityPath
    {
        private readonly EntityIdentifier entityId;

        /// <summary>
        /// Points at the given entity and uses that entity as the resolution context.
        /// </summary>
        public RootEntityPath(IEntity enclosingEntity)
            : this(enclosingEntity, enclosingEntity.Identifier)
        {
        }

        public RootEntityPath(IHasContext context, EntityIdentifier entityId) : base(context)
        {
            Validate.ArgumentNotNull(entityId, "entityId");
            this.entityId = entityId;
        }
        
        public override bool HasSteps
        {
            get { return false; }
        }

        /// <summary>
        /// The new path holds only the added step; the root entity is not kept as a step, so it
        /// becomes the implicit start point.
        /// </summary>
        public override EntityPath AddStep(EntityPathStep step)
        {
            return new StepsEntityPath(Context, step);
        }
        
        public override IEnumerable<IIdentifier> Identifiers
        {
            get
            {
                yield return entityId;
            }
        }

        public override string ToString()
        {
            return entityId.ToString();
        }

        public override string GetDescription()
        {
            return entityId.Name;
        }

        /// <summary>
        /// A path without steps crosses no association, so there is nothing to check.
        /// </summary>
        public override bool CheckSecurity(ISecurityCheckInfo info, IDocumentObject origin, string propertyName,
            IEntity contextEntity)
        {
            return true;
        }

        /// <summary>
        /// Likewise passes for every association type, as there are no associations.
        /// </summary>
        public override Result CheckAssociationTypes( PathAssociationType pathType)
        {
            return Result.Success();
        }
        
        public override EntityIdentifier EndPointId
        {
            get { return entityId; }
        }

        #region Equality members

        private bool Equals(RootEntityPath other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Equality compares the resolved entities, and the hash is taken from the resolved
            // entity as well, so equal paths hash alike.
            return // For archived modules the concrete identifier may still contain the wrong version ID. So we resolve.
                   Equals(other.entityId.Resolve<IEntity>(this), entityId.Resolve<IEntity>(this));
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Casting a StepsEntityPath gives null here, so a root path never equals a step path.
            return Equals(obj as RootEntityPath);
        }

        /// <summary>
        /// Hashes the resolved entity to match Equals; an identifier that resolves to nothing
        /// hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            var entity = entityId.Resolve<IEntity>(this);
            return entity != null ? entity.GetHashCode() : 0;
        }

        #endregion
    }
}
