/*
 * An inheritance link from an entity to a parent entity, stored as an undoable EntityIdentifier
 * and resolved on demand. Persistable and the system-attribute flags are not stored here; they are
 * read from the NoGeneralization at the end of the inheritance chain. The Collect methods forward
 * requests to the resolved parent, either for all inherited members or for system members only.
 * They share a beenThere set that stops recursion through repeated entities. Check reports cyclic
 * inheritance starting from the owning entity, and parents the system module does not allow to be
 * specialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels
{
    /// <summary>
    /// Generalization of an <see cref="Entity"/>.
    /// </summary>
    [ModelClass("DomainModels", "Generalization")]
    class Generalization : GeneralizationBase
    {
        #region Fields

        private readonly UndoAware<EntityIdentifier> _generalizationId;

        #endregion

        #region Constructors

        public Generalization(IEntity container, [NotNull]EntityIdentifier generalization)
            : base(container)
        {
            _generalizationId = new UndoAware<EntityIdentifier>(this, generalization);
        }

        [UsedImplicitly]
        protected Generalization(IEntity container)
            : this(container, null)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Exposes the stored identifier through the base type's read-only property;
        /// DbGeneralizationId is the settable form.
        /// </summary>
        public override EntityIdentifier GeneralizationId
        {
            get { return DbGeneralizationId; }
        }

        [ModelProperty("Generalization", RetentionType.GetSet)]
        public EntityIdentifier DbGeneralizationId
        {
            get { return _generalizationId.Value; }
            set { _generalizationId.Value = value; }
        }

        public override bool Persistable
        {
            // A specialization's flags come only from the root of its chain, so they read as false
            // when no NoGeneralization root is found.
            get { return GetPropertyFromGeneralizationRoot(i => i.Persistable, false); }
        }

        public override bool HasCreatedDateAttr
        {
            get { return GetPropertyFromGeneralizationRoot(i => i.HasCreatedDateAttr, false); }
        }

        public override bool HasChangedDateAttr
        {
            get { return GetPropertyFromGeneralizationRoot(i => i.HasChangedDateAttr, false); }
        }

        public override bool HasOwnerAttr
        {
            get { return GetPropertyFromGeneralizationRoot(i => i.HasOwnerAttr, false); }
        }

        public override bool HasChangedByAttr
        {
            get { return GetPropertyFromGeneralizationRoot(i => i.HasChangedByAttr, false); }
        }

        /// <summary>
        /// Make sure to only get the properties from the NoGeneralization root, not from
        /// intermediate generalizations, in case they are set to "inherit properties".
        /// </summary>
        private T GetPropertyFromGeneralizationRoot<T>(Func<NoGeneralization, T> getProperty, T defaultValue)
        {
            // Skip(1) drops the first entry, the owning entity, and keeps its ancestors; e.g. for
            // Car inheriting from Vehicle, which has no parent, the list holds Vehicle, whose
            // NoGeneralization supplies the value.
            var ancestors = Container.GeneralizationsIncludingSelf().Skip(1).ToList();
            if (ancestors.Any())
            {
                // Only a NoGeneralization link at the end of the chain is read; any other kind of
                // link there falls back to the default.
                var root = ancestors.Last().GeneralizationBase as NoGeneralization;
                if (root != null)
                {
                    return getProperty(root);
                }
            }
            return defaultValue;
        }

        #endregion

        #region Methods

        public override void CollectAttributes(bool includeInherited, bool includeSystem, HashSet<IEntity> beenThere, List<IAttr> result)
        {
            // An unresolved parent contributes nothing. With includeInherited the parent's own
            // CollectAttributes runs in inherited mode; otherwise only system attributes are
            // gathered along the parent chain.
            IEntity entity = IdentifierUtil.Resolve(GeneralizationId, this);
            if (entity != null)
            {
                if (includeInherited)
                {
                    entity.CollectAttributes(true, true, includeSystem, beenThere, result);
                }
                else if (includeSystem)
                {
                    entity.GeneralizationBase.CollectSystemAttributes(beenThere, result);
                }
            }
        }

        public override void CollectAssociations(bool includeInherited, AssociationDirection direction, AssociationType allowedTypes, bool includeSystem,
                                        HashSet<IEntity> beenThere, List<IAssociation> result)
        {
            IEntity entity = IdentifierUtil.Resolve(GeneralizationId, this);
            if (entity == null)
                return;
            if (includeInherited)
            {
                entity.CollectAssociations(true, direction, allowedTypes, includeSystem, beenThere, result);
            }
            else if (includeSystem)
            {
                // System associations come from the parent's link rather than the parent entity,
                // so only the chain's system associations are added.
                entity.GeneralizationBase.CollectSystemAssociations(direction, allowedTypes, beenThere, result);
            }
        }

        protected internal override void CollectSystemAssociations(AssociationDirection direction, AssociationType allowedTypes, HashSet<IEntity> beenThere, List<IAssociation> result)
        {
            // HashSet.Add returns false for an entity already visited, which ends the walk instead
            // of looping forever on cyclic inheritance.
            if (!beenThere.Add(Container))
                return;
            IEntity entity = IdentifierUtil.Resolve(GeneralizationId, this);
            if (entity != null)
            {
                entity.GeneralizationBase.CollectSystemAssociations(direction, allowedTypes, beenThere, result);
            }
        }

        protected internal override void CollectSystemAttributes(HashSet<IEntity> beenThere, List<IAttr> attrs)
        {
            if (!beenThere.Add(Container))
                return;
            IEntity entity = IdentifierUtil.Resolve(GeneralizationId, this);
            if (entity != null)
            {
                entity.GeneralizationBase.CollectSystemAttributes(beenThere, attrs);
            }
        }

        public override void Check(Problems problems)
        {
            // The cycle walk starts at the owning entity with no visited list yet.
            CheckForCyclicInheritance(problems, Container, null);
            if (!SystemModule.MaySpecialize(Generalization))
            {
                problems.AddError("Generalization may not be '{0}'.", GeneralizationId).At(this);
            }
        }

        private static void CheckForCyclicInheritance(Problems problems, IEntity entity, List<IEntity> beenThere)
        {
            if (beenThere == null)
            {
                beenThere = new List<IEntity>();
            }
            else if (beenThere.Contains(entity))
            {
                // A revisit is reported only when it closes the loop at the starting entity. E.g.
                // A -> B -> A reports 'A', 'B' at A, while C -> A -> B -> A returns silently and
                // leaves the report to the check started from A.
                if (beenThere[0] == entity)
                {
                    string path = string.Join(", ", beenThere.ConvertAll(m => "'" + m.Identifier + "'"));
                    problems.AddError("Cyclic inheritance: {0}.", path).At(entity);
                }
                return;
            }
            beenThere.Add(entity);
            var generalization = entity.GeneralizationBase as Generalization;
            // An entity whose link is not a Generalization ends the walk.
            if (generalization == null)
            {
                return;
            }
            IEntity resolvedGeneralization = generalization.Generalization;
            if (resolvedGeneralization != null)
            {
                CheckForCyclicInheritance(problems, resolvedGeneralization, beenThere);
            }
        }
        #endregion
    }
}
