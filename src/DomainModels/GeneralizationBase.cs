/*
 * Abstract inheritance link owned by an entity. It exposes read-only model properties for the
 * persistence and system-attribute flags and the parent identifier. Subclasses decide how the
 * flags are obtained and how attribute and association collection crosses into the parent. The
 * beenThere set passed along those calls holds the entities already visited.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels
{
    /// <summary>
    /// Base for <see cref="Entity"/>'s generalization relation.
    /// </summary>
    [ModelClass("DomainModels", "MaybeGeneralization")]
    public abstract class GeneralizationBase : DocumentObject<IEntity>, IHasCheck
    {
        #region Properties

        [ModelProperty("Persistable", RetentionType.Get)]
        public abstract bool Persistable { get; }

        [ModelProperty("HasCreatedDateAttr", RetentionType.Get)]
        public abstract bool HasCreatedDateAttr { get; }

        [ModelProperty("HasChangedDateAttr", RetentionType.Get)]
        public abstract bool HasChangedDateAttr { get; }

        [ModelProperty("HasOwnerAttr", RetentionType.Get)]
        public abstract bool HasOwnerAttr { get; }

        [ModelProperty("HasChangedByAttr", RetentionType.Get)]
        public abstract bool HasChangedByAttr { get; }

        [ModelProperty("Generalization", RetentionType.Get)]
        public abstract EntityIdentifier GeneralizationId { get; }

        /// <summary>
        /// The entity that is our generalization.
        /// </summary>
        public IEntity Generalization
        {
            // Resolves GeneralizationId on each access; the result can be null when there is no
            // resolvable parent.
            get { return IdentifierUtil.ApplyResolve(GeneralizationId, this); }
        }

        #endregion

        #region Constructors

        protected GeneralizationBase(IEntity container)
            : base(container)
        {
        }

        #endregion

        #region Methods

        public abstract void CollectAttributes(bool includeInherited, bool includeSystem, HashSet<IEntity> beenThere, List<IAttr> result);

        public abstract void CollectAssociations(bool includeInherited, AssociationDirection direction, AssociationType allowedTypes, bool includeSystem,
                                        HashSet<IEntity> beenThere, List<IAssociation> result);

        /// <summary>
        /// The system-only collection methods are protected internal, so one link can call them on
        /// another entity's link while walking the chain.
        /// </summary>
        protected internal abstract void CollectSystemAssociations(AssociationDirection direction, AssociationType allowedTypes, HashSet<IEntity> beenThere, List<IAssociation> result);

        protected internal abstract void CollectSystemAttributes(HashSet<IEntity> beenThere, List<IAttr> attrs);

        public abstract void Check(Problems problems);

        #endregion
    }
}
