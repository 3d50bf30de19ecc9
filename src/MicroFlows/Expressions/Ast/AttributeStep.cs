/*
 * Attribute step of an expression path. PostProcess looks up the token text by name among the
 * given entity's own, inherited and system attributes, and the attribute found drives the step's
 * type, collected identifiers and errors. Until a match is found, the type is Unknown, no
 * identifier is collected and CheckForErrors reports the attribute as not found.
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
    public class AttributeStep : PathStep
    {
        private readonly IToken attributeToken;
        private IAttr attribute;

        internal AttributeStep(IToken attributeToken)
        {
            this.attributeToken = attributeToken;
            attribute = null;
        }

        internal override DataType Type
        {
            get
            {
	            // The type follows the resolved attribute, so it is Unknown whenever the lookup
	            // failed or PostProcess has not run.
	            return attribute != null ? DataType.FromAttribute(attribute) : DataType.Unknown;
            }
        }

        internal override void PostProcess(IHasContext context, IEntity entity)
        {
            // The lookup is redone on every call, so a changed entity or a renamed attribute is
            // picked up. A null entity clears the attribute.
            attribute = FindAttribute(entity);
        }

        private IAttr FindAttribute(IEntity entity)
        {
            if (entity != null)
            {
                // note: as we cannot know whether the sub-path is ends with an attribute, we search for the
                // attribute by name belonging to the given entity
                return entity.GetAttributes(includeInherited: true, includeSelf: true, includeSystem: true).Find(a => a.Name == attributeToken.Text);
            }
            else
                return null;
        }

        internal override void CollectIdentifiers(IHasContext context, List<Identifier> identifiers)
        {
	        if (attribute != null)
	        {
		        AttributeIdentifier attributeId = attribute.Identifier;
		        // Renaming the attribute writes its new name back into the token text, keeping the
		        // expression source in step.
		        attributeId.Changed += () => attributeToken.Text = attributeId.Name;
		        identifiers.Add(attributeId);
	        }
        }

        internal override void CheckForErrors(IHasContext context, ErrorCollection errors, IEntity contextObject)
        {
            if (attribute == null)
            {
                errors.AddError("Could not find attribute '" + attributeToken.Text + "'.", Range);
                return;
            }

            // A found attribute is still rejected if it is a HashString; the message includes the
            // type's enum name.
            if (attribute.Type == AttributeType.HashString)
            {
                errors.AddError(Description.TypeAndName(attribute, false, true) + " is of type " + attribute.Type +
                                 ", which is not supported in microflow expressions.", Range);
            }
        }
    }
}
