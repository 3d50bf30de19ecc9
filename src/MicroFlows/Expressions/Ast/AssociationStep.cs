/*
 * One association step in a parsed expression path. It keeps the parser token and an identifier
 * parsed from the token text, and the identifier's Changed event writes the new text back into the
 * token, so renaming the association updates the expression source. PostProcess resolves the
 * association from the current entity and sets the step's type from the entity on the other side.
 * CheckForErrors separately reports unknown or unreachable associations.
 */
using System;
using System.Collections.Generic;
using Antlr.Runtime;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.MicroFlows.Expressions.Ast
{
    public class AssociationStep : PathStep
    {
        private readonly IToken associationToken;
        private DataType myType;
        private readonly AssociationIdentifier associationId;

        internal AssociationStep(IToken associationToken)
        {
            this.associationToken = associationToken;

            associationId = AssociationIdentifier.FromString(associationToken.Text);
            associationId.Changed += () => this.associationToken.Text = associationId.ToString();
            // The type stays Unknown until PostProcess resolves the association.
            myType = DataType.Unknown;
        }

        internal override DataType Type
        {
            get { return myType; }
        }

        internal override void PostProcess(IHasContext context, IEntity entity)
        {
            // Reset first, so a failed resolution never leaves the type from an earlier pass
            // behind.
            myType = DataType.Unknown;
            IAssociation association = IdentifierUtil.ResolveSystemAware(associationId, context, entity);
            if (association != null && entity != null)
            {
                IEntity newEntity = association.OtherSide(entity);
                if (newEntity != null)
                {
                    // A Reference association yields a single object of the other entity; any
                    // other association type, such as a reference set, yields a list of it.
                    myType = association.Type == AssociationType.Reference
                                 ? DataType.Object(newEntity)
                                 : DataType.List(newEntity);
                }
            }
        }

        internal override void CollectIdentifiers(IHasContext context, List<Identifier> identifiers)
        {
            // System associations are skipped, so only non-system identifiers are collected.
            if (!associationId.IsSystemAssociationIdentifier())
            {
                identifiers.Add(associationId);
            }
        }

        internal override void CheckForErrors(IHasContext context, ErrorCollection errors, IEntity contextObject)
        {
            IAssociation association = IdentifierUtil.ResolveSystemAware(associationId, context, contextObject);
            if (association == null)
            {
                errors.AddError("Unknown " + Description.TypeAndName(associationId, true, true) + ".", Range);
                // Returns early because the reachability check below needs a resolved association.
                return;
            }

			if (contextObject != null)
			{
				// Association should be 'reachable' from context entity
				List<IAssociation> reachable = contextObject.GetAssociations(true, AssociationDirection.Normal, AssociationType.Reference | AssociationType.ReferenceSet, true);

				if (!reachable.Contains(association))
				{
					// An unreachable association is reported, but checking does not stop here.
					errors.AddError(Description.TypeAndName(association, false, true) + " is not reachable from " + Description.TypeAndName(contextObject, true, true) + ".", Range);
				}
			}
        }
    }
}
