/*
 * Represents a path as a non-empty chain of steps, each an association followed by the entity
 * reached through it, with the start entity left implicit. The step list is copied on construction
 * and AddStep returns a new path, though Steps hands out the held list itself. Text output pairs
 * association and entity per step, and the security and association-type checks walk the steps in
 * order, resolving identifiers against the context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.DomainModels.Paths
{
    public class StepsEntityPath : EntityPath
    {
        private readonly IList<EntityPathStep> steps;

        /// <summary>
        /// Copies the list so later changes to the caller's list do not reach this path; an empty
        /// list is rejected.
        /// </summary>
        public StepsEntityPath(IHasContext context, IList<EntityPathStep> steps) : base(context)
        {
            Validate.ListArgument(steps, "steps");
            Validate.Argument(steps.Any(), "at least one step required");
            this.steps = new List<EntityPathStep>(steps);
        }

        public StepsEntityPath(IHasContext context, params EntityPathStep[] steps)
            : this(context, steps.ToList())
        {
        }

        public IList<EntityPathStep> Steps
        {
            get { return steps; }
        }

        public override bool HasSteps
        {
            get { return true; }
        }

        public override EntityPath AddStep(EntityPathStep step)
        {
            var newSteps = new List<EntityPathStep>(steps) { step };
            return new StepsEntityPath(Context, newSteps);
        }
        
        /// <summary>
        /// Yields association then entity for each step, so two steps give four identifiers: A1,
        /// E1, A2, E2.
        /// </summary>
        public override IEnumerable<IIdentifier> Identifiers
        {
            get
            {
                foreach (var step in steps)
                {
                    yield return step.AssociationId;
                    yield return step.EntityId;
                }
            }
        }

        /// <summary>
        /// Produces "A1/E1/A2/E2" from identifier text, an even segment count that FromString reads
        /// as steps from index 0.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            var first = true;
            foreach (var step in steps)
            {
                if (!first)
                {
                    sb.Append("/");
                }
                else
                {
                    first = false;
                }
                sb.Append(step.AssociationId).Append("/").Append(step.EntityId);
            }
            
            return sb.ToString();
        }

        /// <summary>
        /// Same layout as ToString, but built from the Name of each identifier for display.
        /// </summary>
        public override string GetDescription()
        {
            var sb = new StringBuilder();
            for (var i = 0; i < steps.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append("/");
                }
                sb.Append(steps[i].AssociationId.Name).Append("/").Append(steps[i].EntityId.Name);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Walks the steps keeping contextEntity as the entity reached so far: each non-system
        /// association is checked for member access, then contextEntity moves on to the step's
        /// entity, so the next step is checked from there. The first failed check returns false.
        /// </summary>
        public override bool CheckSecurity(ISecurityCheckInfo info, IDocumentObject origin, string propertyName,
            IEntity contextEntity)
        {
            foreach (var step in Steps)
            {
                var entity = step.EntityId.Resolve<IEntity>(Context);
                // System associations skip the access check, but the walk still advances to their
                // entity.
                if (!step.AssociationId.IsSystemAssociationIdentifier())
                {
                    var association = step.AssociationId.Resolve<IAssociation>(Context);
                    // If this step goes from specialization to generalization or vice versa,
                    // then use the most-specialized entity for the check
                    var epType = contextEntity.IsOwnerOf(association) ? contextEntity : entity;
                    if (!info.CheckMemberAccess(origin, propertyName, epType, step.AssociationId, false))
                    {
                        return false;
                    }
                }
                contextEntity = entity;
            }
            return true;
        }

        /// <summary>
        /// Arbitrary accepts any path, and steps whose association does not resolve are skipped.
        /// Ref needs every step to be a reference; RefOrRefSet needs all but the last to be
        /// references; RefSet also needs the last to be a reference set. For a two-step path with
        /// RefSet, step 0 must be Reference and step 1 ReferenceSet.
        /// </summary>
        public override Result CheckAssociationTypes( PathAssociationType pathType)
        {
            if(pathType == PathAssociationType.Arbitrary)
                return Result.Success();
            for (var i = 0; i < Steps.Count; i++)
            {
                var association = Steps[i].AssociationId.Resolve<IAssociation>(Context);
                if (association == null)
                {
                    continue;
                }
                switch (pathType)
                {
                    case PathAssociationType.Ref:
                    {
                        if (association.Type != AssociationType.Reference)
                        {
                            return Result.Failure("{0} must be a reference (not a reference set).", Description.TypeAndName(association, false, true));
                        }
                        break;
                    }
                    case PathAssociationType.RefOrRefSet:
                        if (i != Steps.Count - 1 && association.Type != AssociationType.Reference)
                        {
                            return Result.Failure("{0} must be a reference (not a reference set).", Description.TypeAndName(association, false, true));
                        }
                        break;
                    case PathAssociationType.RefSet:
                        if (i != Steps.Count - 1 && association.Type != AssociationType.Reference)
                        {
                            return Result.Failure("{0} must be a reference (not a reference set).", Description.TypeAndName(association, false, true));
                        }
                        if (i == Steps.Count - 1 && association.Type != AssociationType.ReferenceSet)
                        {
                            return Result.Failure("{0} must be a reference set (not a reference).", Description.TypeAndName(association, false, true));
                        }
                        break;
                }
            }
            return Result.Success();
        }

        /// <summary>
        /// Resolves associations lazily in step order and returns the first that resolves and meets
        /// the condition, or null if none does.
        /// </summary>
        public IAssociation FindAssociation(Predicate<IAssociation> condition)
        {
            return Steps.Select(s => s.AssociationId.Resolve<IAssociation>(Context)).FirstOrDefault(a => a != null && condition(a));
        }

        /// <summary>
        /// The constructor requires at least one step, so the last step always exists.
        /// </summary>
        public override EntityIdentifier EndPointId
        {
            get { return steps[steps.Count - 1].EntityId; }
        }

        #region Equality members

        /// <summary>
        /// Equal when both lists hold equal steps in the same order; the context is not compared.
        /// </summary>
        private bool Equals(StepsEntityPath other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return other.steps.SequenceEqual(steps);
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
            return Equals(obj as StepsEntityPath);
        }

        /// <summary>
        /// Combines the step hashes in order, consistent with the order-sensitive Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return steps.Select(s => s.GetHashCode()).ToArray().Combine();
        }

        #endregion
    }

}
