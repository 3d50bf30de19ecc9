/*
 * Moves an entity from its module's domain model into another module's domain model, rewriting
 * affected associations and references. CanMoveEntity and CanMoveEntityTo state the preconditions:
 * another user module must exist, no cross-module association of the entity may be broken, and the
 * target must have no name clash. MoveEntity builds a copy that keeps the original Guids, reroutes
 * each association by which side of it the entity is on, and collects identifier renames. With
 * applyChanges false it skips every deletion, addition and reference update and only returns the
 * renames. MoveEntityAndSave moves, then saves both domain models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels.Model
{
    /// <summary>
    /// Moves an entity and its associations from one module's domain model to another.
    /// </summary>
    public class EntityMover
    {
        private readonly IProject project;

        public EntityMover(IProject project)
        {
            this.project = project;
        }

        /// <summary>
        /// Sets reason only when returning false; the target module is checked separately by
        /// CanMoveEntityTo.
        /// </summary>
        public bool CanMoveEntity(IEntity entity, [NotNull] ref string reason)
        {
            // can't move if it's the only user module
            if (project.UserModules.Count == 1)
            {
                reason = "There are no other user modules present.";
                return false;
            }

            // can't move if it has cross-module associations that are broken
            if (((System.Collections.IEnumerable)entity.GetAssociations(false, AssociationDirection.Both, AssociationType.Reference | AssociationType.ReferenceSet, false)).OfType<CrossAssociation>().Any(crossAssociation => crossAssociation.ChildEntity == null))
            {
                reason = "This entity has one or more broken cross-module associations.";
                return false;
            }

            return true;
        }

        public static bool CanMoveEntityTo(IEntity entity, IModule module, [NotNull] ref string reason)
        {
            // The entity's name and every directly parented association name keep their names in
            // the target, so each must be free there; e.g. moving Order fails if the target
            // already has an enumeration named Order_Customer and Order parents Order_Customer.
            if (module.DomainModel.IsNameInUse(entity.Name))
            {
                reason = "The " + Description.TypeAndName(module.DomainModel, true, true) + " already contains an entity, association or enumeration named '" + entity.Name + "'.";
                return false;
            }
            foreach (IAssociation association in entity.GetDirectlyParentedAssociations())
            {
                if (module.DomainModel.IsNameInUse(association.Name))
                {
                    reason = "The " + Description.TypeAndName(module.DomainModel, true, true) + " already contains an entity, association or enumeration named '" + association.Name + "'.";
                    return false;
                }
            }
            return true;
        }

        public static List<IdentifierRename> MoveEntity(IEntity oldEntity, IModule newModule, bool applyChanges)
        {
            var renames = new List<IdentifierRename>();
            var mapping = new Dictionary<object, object>();
            // The new identifier combines the new module's identifier with the unchanged entity
            // name, so every reference to the entity is renamed.
            renames.Add(new IdentifierRename(oldEntity.Identifier, new EntityIdentifier(newModule.Identifier, oldEntity.Name)));
            var oldDomainModel = (DomainModel)oldEntity.Container;
            var newDomainModel = (DomainModel)newModule.DomainModel;

            // The copy is made before anything is deleted, and giving it the old Guid keeps the
            // entity's identity across the move.
            IEntity newEntity = Replicator.MakeCopy(oldEntity, newDomainModel);
            newEntity.Guid = oldEntity.Guid;

            // Copy guids from old to new attributes
            List<IAttr> newEntityAttrs = newEntity.Attributes.ToList();
            List<IAttr> oldEntityAttrs = oldEntity.Attributes.ToList();
            // Attributes are paired by position, relying on the copy keeping the attribute order
            // of the original.
            for (int i = 0; i < newEntityAttrs.Count; i++)
            {
                newEntityAttrs[i].Guid = oldEntityAttrs[i].Guid;
            }

            // Copy guids from old to new indexes
            for (int i = 0; i < newEntity.Indexes.Count; i++)
            {
                newEntity.Indexes[i].Guid = oldEntity.Indexes[i].Guid;
            }

            if (applyChanges)
            {
                oldDomainModel.UnsafeDeleteEntity(oldEntity);
                newDomainModel.UnsafeAddEntity(newEntity);
                mapping[oldEntity] = newEntity;
            }

            IEnumerable<IAssociation> associations = oldEntity.GetAssociations(includeSystem: false, direction: AssociationDirection.Both, allowedTypes: AssociationType.Reference | AssociationType.ReferenceSet, includeInherited: false);
            foreach (IAssociation genericAssociation in associations)
            {
                var crossAssociation = genericAssociation as CrossAssociation;
                if (crossAssociation == null)
                {
                    // A plain association lives in the old domain model, so it is removed there
                    // before being recreated according to which side the moved entity is on.
                    var association = (Association)genericAssociation;
                    if (applyChanges) oldDomainModel.UnsafeDeleteAssociation(association);

                    // Self-association: both ends move, so it is recreated on the new entity as a
                    // plain association in the new domain model and renamed into the new module.
                    if (association.Parent == association.Child)
                    {
                        renames.Add(new IdentifierRename(association.Identifier, new AssociationIdentifier(newModule.Identifier, association.Name)));
                        if (applyChanges)
                        {
                            Association duplicate = association.Duplicate(newEntity, newEntity);
                            newDomainModel.UnsafeAddAssociation(duplicate);
                            mapping[association] = duplicate;
                        }
                    }
                    else if (association.Parent == oldEntity)
                    {
                        // The moved entity is the parent: the association moves with it as a
                        // cross-module association from the new entity to the unchanged child, and
                        // is renamed into the new module.
                        renames.Add(new IdentifierRename(association.Identifier, new AssociationIdentifier(newModule.Identifier, association.Name)));
                        if (applyChanges)
                        {
                            CrossAssociation newAssociation = association.ConvertToCrossAssociation(newEntity, association.Child);
                            newDomainModel.UnsafeAddCrossAssociation(newAssociation);
                            mapping[association] = newAssociation;
                        }
                    }
                    else
                    {
                        // The moved entity is only the child: the association stays in the old
                        // domain model as a cross-module association to the new entity, so its
                        // identifier is unchanged and no rename is recorded.
                        if (applyChanges)
                        {
                            CrossAssociation newAssociation = association.ConvertToCrossAssociation(association.Parent, newEntity);
                            oldDomainModel.UnsafeAddCrossAssociation(newAssociation);
                        }
                    }
                }
                else
                {
                    // A cross-module association is stored in its parent's domain model.
                    var oldHomeDomainModel = (DomainModel)crossAssociation.Parent.Container;
                    if (crossAssociation.Parent == oldEntity)
                    {
                        // Entity is the parent: the association moves to the new domain model,
                        // becoming plain when the child already lives there and staying
                        // cross-module otherwise.
                        renames.Add(new IdentifierRename(crossAssociation.Identifier, new AssociationIdentifier(newModule.Identifier, crossAssociation.Name)));
                        if (applyChanges)
                        {
                            oldHomeDomainModel.UnsafeDeleteCrossAssociation(crossAssociation);
                            IEntity associationChild = crossAssociation.ChildEntity;
                            if (associationChild.Container == newDomainModel)
                            {
                                Association association = crossAssociation.ConvertToAssociation(newEntity, associationChild);
                                newDomainModel.UnsafeAddAssociation(association);
                                mapping[crossAssociation] = association;
                            }
                            else
                            {
                                CrossAssociation newAssociation = crossAssociation.Duplicate(newEntity, crossAssociation.ChildEntity);
                                newDomainModel.UnsafeAddCrossAssociation(newAssociation);
                                mapping[crossAssociation] = newAssociation;
                            }
                        }
                    }
                    else if (oldHomeDomainModel == newDomainModel)
                    {
                        // Entity is the child and moves into the parent's own domain model, so the
                        // cross-module association becomes a plain one there; its identifier keeps
                        // the parent's module, so no rename is needed.
                        if (applyChanges)
                        {
                            oldHomeDomainModel.UnsafeDeleteCrossAssociation(crossAssociation);
                            Association association = crossAssociation.ConvertToAssociation(crossAssociation.Parent, newEntity);
                            oldHomeDomainModel.UnsafeAddAssociation(association);
                        }
                    }
                }
            }

            if (applyChanges)
            {
                // Update dependent objects in other documents
                var usages = new Usages();
                newEntity.CollectUsages(usages);
                // All collected renames are applied in one pass to the usages gathered from the
                // new entity.
                Refactoring.ApplyRenames(renames, usages.GetAllUsages());
            }

            return renames;
        }

        public static void MoveEntityAndSave(IEntity oldEntity, IModule newModule)
        {
            IDomainModel oldDomainModel = oldEntity.Container;
            IDomainModel newDomainModel = newModule.DomainModel;

            MoveEntity(oldEntity, newModule, applyChanges: true);

            // Both domain models changed, so both are saved after the move.
            StorageUI.Save(newDomainModel);
            StorageUI.Save(oldDomainModel);
        }
    }
}
