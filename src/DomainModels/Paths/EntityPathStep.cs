using System;
using System.Windows.Forms;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels.Paths
{
    public sealed class EntityPathStep
    {
        /// <summary>
        /// Marked NotNull, but the constructor does not check either argument.
        /// </summary>
        [NotNull] private readonly AssociationIdentifier associationId;
        [NotNull] private readonly EntityIdentifier entityId;

        public EntityPathStep(AssociationIdentifier associationId, EntityIdentifier entityId)
        {
            this.associationId = associationId;
            this.entityId = entityId;
        }

        public AssociationIdentifier AssociationId
        {
            get { return associationId; }
        }

        public EntityIdentifier EntityId
        {
            get { return entityId; }
        }

        public override bool Equals(object obj)
        {
            var step = obj as EntityPathStep;
            if (step == null)
                return false;

            // Compares both identifiers; the field and the EntityId property hold the same value.
            return associationId.Equals(step.associationId)
                && entityId.Equals(step.EntityId);
        }

        public override int GetHashCode()
        {
            // Combines the same two identifiers that Equals compares, so equal steps hash alike.
            return HashUtil.Combine(associationId.GetHashCode(), entityId.GetHashCode());
        }
        
        public Result<IEntity> Resolve(Projects.IHasContext context, IEntity startObject
                                     , AssociationDirection direction = AssociationDirection.Both
                                     , bool allowSystemAssocs         = true)
        {
            // Only Reference and ReferenceSet associations in the given direction are considered;
            // allowSystemAssocs is passed through.
            var associations = startObject.GetAssociations(true, direction, AssociationType.Reference | AssociationType.ReferenceSet, allowSystemAssocs);
            // The first association whose identifier matches is used.
            var association  = associations.Find(a => a.Identifier.Equals(associationId));
            if (association == null) {
                return Result.Failure<IEntity>("{0} has no association '{1}'.",
                       	 Description.TypeAndName(startObject, false, true),
                         associationId);
            }

            // OtherSide returns the entity at the end of the association opposite startObject.
            var otherEntity = association.OtherSide(startObject);
            if (otherEntity == null) {
                return Result.Failure<IEntity>("The child object of {0} does not exist.",
                       	 Description.TypeAndName(association, true, true));
            }

            // The step's entity is resolved on its own in the context; if it cannot be found, the
            // result is a failure with an empty message.
            var castedToEntity = Common.IdentifierUtil.Resolve<IEntity>(entityId, context);
            if (castedToEntity == null)
                return Result.Failure<IEntity>("");
            
            // The step's entity must be a specialization of the one the association reaches. For
            // example, if the association leads to Animal and the step names Dog, a specialization
            // of Animal, Dog is returned.
            if (!castedToEntity.IsSpecializationOf(otherEntity)) {
                return Result.Failure<IEntity>("{0} does not lead to {1}.",
                       	 Description.TypeAndName(association, false, true),
                       	 Description.TypeAndName(castedToEntity, true, true));
            }

            return Result.Success(castedToEntity);
        }
    }
}
