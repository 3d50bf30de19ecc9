/*
 * Defines steps of a parsed XPath constraint chained through NextStep: an association step may
 * lead on to a meta object step, while an attribute step always ends the chain. Each step goes
 * through three passes against the entity the path starts from: PostProcess resolves names and
 * computes the step's data type, CollectIdentifiers gathers the identifiers it refers to, and
 * CheckForErrors reports problems at the step's Range. For an attribute step PostProcess must come
 * first, since it sets the identifier and type the other passes read. Identifier Changed events
 * write renamed names back into the parser tokens.
 */
using System;
using System.Collections.Generic;
using Antlr.Runtime;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.XPathConstraints.Ast
{

    public abstract class XPathStep
    {
        /// <summary>
        /// Source range of the step, set from outside; every error this step reports is placed
        /// there.
        /// </summary>
        private TextRange range;

        internal abstract XPathStep NextStep { get; }
        internal abstract DataType Type { get; }
        internal abstract void PostProcess(XPathConstraintContext context, IEntity contextObject);
        internal abstract void CollectIdentifiers(List<Identifier> identifiers);
        internal abstract void CheckForErrors(IHasContext context, ErrorCollection errors, IEntity contextObject);

        internal TextRange Range
        {
            get { return range; }
            set { range = value; }
        }

        /// <summary>
        /// Follows NextStep until it is null: an association step with a meta object step yields
        /// that last linked step, an attribute step yields itself.
        /// </summary>
        internal XPathStep LastStep
        {
            get
            {
                XPathStep step = this;
                while (step.NextStep != null)
                {
                    step = step.NextStep;
                }
                return step;
            }
        }
    }

    public class AssociationStep : XPathStep
    {
        private readonly IToken associationToken;
        private readonly AssociationIdentifier associationId;
        private MetaObjectStep metaObjectStep;
        /// <summary>
        /// Set from outside; when true, reachability requires ownership of a reference association
        /// and any predicate is an error.
        /// </summary>
        private bool isVariableMember;
        private XPathPredicate predicate;

        internal AssociationStep(IToken associationToken)
        {
            this.associationToken = associationToken;
            this.associationId = AssociationIdentifier.FromString(associationToken.Text);
            // Keeps the token text equal to the identifier, so renaming the association also
            // rewrites the constraint source.
            associationId.Changed += () => this.associationToken.Text = associationId.ToString();
            this.metaObjectStep = null;
            this.predicate = null;
            this.myType = DataType.Unknown;
        }

        internal MetaObjectStep MetaObjectStep
        {
            get { return metaObjectStep; }
            set { metaObjectStep = value; }
        }

        internal bool IsVariableMember
        {
            get { return isVariableMember; }
            set { isVariableMember = value; }
        }

        internal XPathPredicate Predicate
        {
            get { return predicate; }
            set { predicate = value; }
        }

        internal override XPathStep NextStep
        {
            get { return metaObjectStep; }
        }

        private DataType myType;
        /// <summary>
        /// Once a meta object step is linked, its type wins over the type computed here.
        /// </summary>
        internal override DataType Type
        {
            get
            {
                return metaObjectStep != null ? metaObjectStep.Type : myType;
            }
        }

        /// <summary>
        /// Resets the type first so a failed resolution leaves Unknown rather than a stale type;
        /// the meta object step receives the same context entity, not the entity on the other side.
        /// </summary>
        internal override void PostProcess(XPathConstraintContext context, IEntity contextObject)
        {
            myType = DataType.Unknown;
            IAssociation association = FindAssociation(context, contextObject);
            if (association != null && contextObject != null)
            {
                IEntity otherSide = SelfReferenceAwareOtherSide(contextObject, association, IsReversed());
                if (otherSide != null)
                {
                    myType = DataType.Object(otherSide);
                }
            }
            if (metaObjectStep != null)
            {
                metaObjectStep.PostProcess(context, contextObject);
            }
        }

        internal IAssociation FindAssociation(IHasContext context, IEntity contextObject)
        {
            return IdentifierUtil.ResolveSystemAware(associationId, context, contextObject);
        }

        /// <summary>
        /// System association identifiers are not collected; the meta object step's identifiers are
        /// appended after this one.
        /// </summary>
        internal override void CollectIdentifiers(List<Identifier> identifiers)
        {
            if (!associationId.IsSystemAssociationIdentifier())
            {
                identifiers.Add(associationId);
            }
            if (metaObjectStep != null)
            {
                metaObjectStep.CollectIdentifiers(identifiers);
            }
        }

        /// <summary>
        /// Checks run in order and stop early: an unknown association ends the check, and an
        /// unreachable one returns before the meta object step and the predicate are examined.
        /// </summary>
        internal override void CheckForErrors(IHasContext context, ErrorCollection errors, IEntity contextObject)
        {
            IAssociation association = FindAssociation(context, contextObject);
            if (association == null)
            {
                errors.AddError("Unknown " + Description.TypeAndName(associationId, true, true) + ".", this.Range);
            }
            else
            {
                if (!association.Persistable)
                {
                    errors.AddError(string.Format("{0} is not allowed in an XPath constraint, because it starts in an entity that is not persistable.", Description.TypeAndName(association, false, true)), this.Range);
                }
                if (contextObject != null)
                {
                    bool isReachable;
                    if (IsVariableMember)
                    {
                        // A variable member step must start at the owning entity and use a
                        // Reference association; an ordinary step may start at either end.
                        isReachable = contextObject.IsOwnerOf(association) && association.Type == AssociationType.Reference;
                    }
                    else
                    {
                        isReachable = contextObject.IsParentOf(association) || contextObject.IsChildOf(association);
                    }
                    if (!isReachable)
                    {
                        errors.AddError(Description.TypeAndName(association, false, true) + " is not reachable from " + Description.TypeAndName(contextObject, true, true) + ".", this.Range);
                        return;
                    }
                }
                if (metaObjectStep != null)
                {
                    // The named entity must be the other side or a specialization of it, e.g. for
                    // a self-reference with reversed() that other side is the association's
                    // Parent.
                    var nextEntity = IdentifierUtil.Resolve<IEntity>(metaObjectStep.MetaObjectIdentifier, context);
                    if (contextObject != null && nextEntity != null)
                    {
                        IEntity otherSide = SelfReferenceAwareOtherSide(contextObject, association, IsReversed());
                        if (otherSide != null && !nextEntity.IsSpecializationOf(otherSide))
                        {
                            errors.AddError(string.Format("Cannot reach {0} from {1} using {2}.", Description.TypeAndName(nextEntity, true, true), Description.TypeAndName(contextObject, true, true), Description.TypeAndName(association, true, true)), this.Range);
                        }
                    }
                    // The meta object step is checked against the original context entity as well.
                    metaObjectStep.CheckForErrors(context, errors, contextObject);
                }
                if (predicate != null)
                {
                    // The only accepted predicate is exactly one call to reversed with no
                    // arguments, on a self-reference; any other expression or function gets the
                    // same generic error.
                    if (predicate.Expr is FunctionCallExpr)
                    {
                        var functionCall = (FunctionCallExpr) predicate.Expr;
                        if (functionCall.FunctionName == "reversed")
                        {
                            if (functionCall.Arguments.Count > 0)
                            {
                                errors.AddError("Function 'reversed' takes no arguments.", functionCall.Range);
                            }
                            else if (contextObject != null && !CanBeReversed(contextObject, association))
                            {
                                errors.AddError("Function 'reversed' can only be applied to self-references.", functionCall.Range);
                            }
                        }
                        else
                        {
                            errors.AddError("The predicate of an association step can only contain a single call to function 'reversed'.", predicate.Range);
                        }
                    }
                    else
                    {
                        errors.AddError("The predicate of an association step can only contain a single call to function 'reversed'.", predicate.Range);
                    }

                    // This error is added on top of any predicate error above, for variable
                    // members only.
                    if (IsVariableMember)
                    {
                        errors.AddError("The association step of a variable cannot have a predicate.", this.Range);
                    }
                }
            }
        }

        /// <summary>
        /// For a self-reference both ends are the start entity, so reversed selects the Parent end;
        /// in every other case, including a non-reversed self-reference, the choice is left to
        /// OtherSide. May return null.
        /// </summary>
        [CanBeNull]
        private static IEntity SelfReferenceAwareOtherSide(IEntity startPoint, IAssociation association, bool reversed)
        {
            if (CanBeReversed(startPoint, association))
            {
                if (reversed)
                {
                    return association.Parent;
                }
            }
            return association.OtherSide(startPoint);
        }

        /// <summary>
        /// True only when the entity is both parent and child of the association, i.e. a
        /// self-reference.
        /// </summary>
        private static bool CanBeReversed(IEntity startPoint, IAssociation association)
        {
            return startPoint.IsParentOf(association) && startPoint.IsChildOf(association);
        }

        /// <summary>
        /// Checks only the function name; argument count is validated in CheckForErrors, so
        /// reversed(x) still counts as reversed here.
        /// </summary>
        private bool IsReversed()
        {
            return predicate != null && predicate.Expr is FunctionCallExpr && ((FunctionCallExpr)predicate.Expr).FunctionName == "reversed";
        }
    }

    public class AttributeStep : XPathStep
    {
        private readonly IToken attributeToken;
        /// <summary>
        /// Null until FindAttribute finds a match; it stays null for the built-in id, so
        /// CollectIdentifiers then adds nothing.
        /// </summary>
        private AttributeIdentifier attributeId;

        internal AttributeStep(IToken attributeToken)
        {
            this.attributeToken = attributeToken;
            this.attributeId = null;
            this.myType = DataType.Unknown;
        }

        internal override XPathStep NextStep
        {
            get { return null; }
        }

        private DataType myType;
        internal override DataType Type
        {
            get { return myType; }
        }

        internal override void PostProcess(XPathConstraintContext context, IEntity contextObject)
        {
            attributeId = null;
            myType = DataType.Unknown;
            if (contextObject != null)
            {
                // The name id is treated as the object itself and gets the context entity's object
                // type without an attribute lookup.
                if (attributeToken.Text == "id")
                {
                    myType = DataType.Object(contextObject);
                }
                else
                {
                    IAttr attr = FindAttribute(contextObject);
                    if (attr != null)
                    {
                        myType = DataType.FromAttribute(attr);
                    }
                }
            }
        }

        /// <summary>
        /// Compares names with exact, case-sensitive equality and takes the first match; a match
        /// also records its identifier and hooks its Changed event so a rename rewrites the token
        /// text.
        /// </summary>
        internal IAttr FindAttribute(IEntity contextObject)
        {
            if (contextObject == null)
            {
                return null;
            }
            IAttr result = null;
            foreach (IAttr attr in contextObject.GetAttributes(true, true, true))
            {
                if (attr.Name == attributeToken.Text)
                {
                    result = attr;
                    attributeId = attr.Identifier;
                    attributeId.Changed += () => attributeToken.Text = attributeId.Name;
                    break;
                }
            }
            return result;
        }

        internal override void CollectIdentifiers(List<Identifier> identifiers)
        {
            if (attributeId != null)
            {
                identifiers.Add(attributeId);
            }
        }

        /// <summary>
        /// Unknown type includes a null context entity, an unmatched name, or PostProcess not
        /// having run; e.g. name Nme on an entity without it yields "Could not find attribute 'Nme'
        /// in ...".
        /// </summary>
        internal override void CheckForErrors(IHasContext context, ErrorCollection errors, IEntity contextObject)
        {
            if (myType.IsUnknown)
            {
                var def = contextObject == null ? "" : " in " + Description.TypeAndName(contextObject, true, true);
                errors.AddError(String.Format("Could not find attribute '{0}'{1}.", attributeToken.Text, def), this.Range);
            }
            else
            {
                // For id, attributeId is null and no further checks apply.
                if (attributeId != null)
                {
                    // The identifier is resolved again through the context, then calculated
                    // attributes and Binary or HashString types are rejected in that order.
                    IAttr attr = IdentifierUtil.Resolve<IAttr>(attributeId, context);
                    if (attr == null)
                    {
                        errors.AddError("Unknown " + Description.TypeAndName(attributeId, true, true) + ".", this.Range);
                    }
                    else if (attr.MicroflowId != null)
                    {
                        errors.AddError("Calculated " + Description.TypeAndName(attr, true, true) + " is not supported in an XPath constraint.", this.Range);
                    }
                    else if (attr.Type == AttributeType.Binary || attr.Type == AttributeType.HashString)
                    {
                        errors.AddError(Description.TypeAndName(attr, false, true) + " is of type " + attr.Type.ToString() + ", which is not supported in XPath constraints.", this.Range);
                    }
                }
            }
        }
    }
}
