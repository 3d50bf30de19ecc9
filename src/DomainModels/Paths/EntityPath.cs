/*
 * Defines the abstract base for entity paths: a path either names a single entity or is a chain of
 * association/entity steps, and subclasses supply the steps, identifiers, descriptions and checks.
 * FromString parses a slash-separated storage string into a RootEntityPath or a StepsEntityPath,
 * and ToRuntimeStringWithStartpoint writes a prefixed form that the same parser accepts. Every
 * path keeps the IHasContext it was built with, and GetEntities, EndPoint and GetProject all
 * resolve through it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.DomainModels.Paths
{
    [DebuggerDisplay("{DebuggerDisplay, nq}")]
    [UINameAttribute("Entity")]
    [TypeConverter(typeof (EntityPathConverter))]
    public abstract class EntityPath : IPath, IHasContext, IComparable<EntityPath>
    {
        private readonly IHasContext context;

        protected EntityPath(IHasContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Returns whether this path contains at least one step.
        /// </summary>
        public abstract bool HasSteps { get; }

        /// <summary>
        /// Returns the step additional to the current path.
        /// </summary>
        public abstract EntityPath AddStep(EntityPathStep step);

        /// <summary>
        /// An empty string gives null. Otherwise segments are split on '/': one segment is a root
        /// entity; an even count is read as association/entity pairs from index 0; an odd count
        /// above one skips the first segment and pairs the rest. For example "Start/Assoc/Target"
        /// has three segments, so the loop starts at 1 and yields one step (Assoc, Target), the
        /// same path as "Assoc/Target". A non-null container that is not an IHasContext makes the
        /// cast throw.
        /// </summary>
        [FromStorage]
        public static EntityPath FromString(string text, object container) 
        {
            if (text == "")
            {
                return null;
            }
            var sep = text.Split('/');
            var hasContext = (IHasContext) container;
            if (sep.Length == 1)
            {
                return new RootEntityPath(hasContext, EntityIdentifier.FromString(sep[0]));
            }
            if (sep.Length % 2 == 0)
            {
                var stepsWithoutStart = new List<EntityPathStep>();
                for (var i = 0; i < sep.Length; i = i + 2)
                {
                    stepsWithoutStart.Add(new EntityPathStep(AssociationIdentifier.FromString(sep[i]), EntityIdentifier.FromString(sep[i + 1])));
                }
                return new StepsEntityPath(hasContext, stepsWithoutStart);
            }
            var steps = new List<EntityPathStep>();
            for (var i = 1; i < sep.Length; i = i + 2)
            {
                steps.Add(new EntityPathStep(AssociationIdentifier.FromString(sep[i]), EntityIdentifier.FromString(sep[i + 1])));
            }
            return new StepsEntityPath(hasContext, steps);
        }

        /// <summary>
        /// Returns all identifiers encoded in this path.
        /// </summary>
        /// <remarks>For entity identifiers, this typically only contains the identifier
        /// of the last entity. Use <see cref="GetEntities"/> to retrieve all identifiers.</remarks>
        public abstract IEnumerable<IIdentifier> Identifiers { get; }

        /// <summary>
        /// Uses static object.Equals, so two nulls are equal, a single null is unequal, and
        /// otherwise the subclass's Equals override decides.
        /// </summary>
        public static bool operator ==(EntityPath left, EntityPath right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(EntityPath left, EntityPath right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Orders by ordinal comparison of the storage strings, that is by identifier text rather
        /// than by resolved entity.
        /// </summary>
        public int CompareTo(EntityPath other)
        {
            return string.CompareOrdinal(ToString(), other.ToString());
        }

        /// <summary>
        /// Step paths hold no start entity, so this prepends the context entity's identifier,
        /// giving e.g. "Start/Assoc/Target"; a root path is written unchanged, while a null path,
        /// or a step path with no context entity, gives an empty string.
        /// </summary>
        public static string ToRuntimeStringWithStartpoint(IEntity contextEntity, EntityPath entityPath)
        {
            if (entityPath == null)
            {
                return "";
            }
            if (!entityPath.HasSteps)
            {
                return entityPath.ToString();
            }
            return contextEntity == null ? "" : string.Format("{0}/{1}", contextEntity.Identifier, entityPath);
        }

        /// <summary>
        /// Flattens every identifier with GetAllIdentifiers, keeps only entity identifiers and
        /// resolves each against the context; the sequence is lazy, so resolution happens on
        /// enumeration.
        /// </summary>
        public IEnumerable<IEntity> GetEntities()
        {
            var ids = Identifiers.SelectMany(id => id.GetAllIdentifiers()).OfType<EntityIdentifier>();
            return ids.Select(id => id.Resolve<IEntity>(context));
        }

        public abstract string GetDescription();

        public abstract bool CheckSecurity(ISecurityCheckInfo info, IDocumentObject origin, string propertyName,
            IEntity contextEntity);

        public abstract Result CheckAssociationTypes(PathAssociationType pathType);

        public abstract EntityIdentifier EndPointId { get; }

        public IEntity EndPoint
        {
            get { return EndPointId.ApplyResolve<IEntity>(context); }
        }

        public IHasContext Context
        {
            get { return context; }
        }

        /// <summary>
        /// For a StepsEntityPath this is its own step list; for any other path it is a new empty
        /// list from ListUtil.New.
        /// </summary>
        [OldStyle("Cast to StepsEntityPath instead")]
        public IList<EntityPathStep> Steps
        {
            get { return (this as StepsEntityPath).Apply(sep => sep.Steps, ListUtil.New<EntityPathStep>()); }
        }

        public virtual string DebuggerDisplay
        {
            get { return string.Format("({0}) endpoint: {1}", GetType().Name, EndPointId.DebuggerDisplay); }
        }

        public IProject GetProject()
        {
            return context.GetProject();
        }
    }
}
