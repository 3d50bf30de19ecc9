/*
 * Suggests members after a variable reference. It finds the named variable in the context and,
 * only when the variable's type has Object kind, lists that entity's attributes and its
 * normal-direction references. Unlike MetaObjectMemberState, it offers no "id" and no reference
 * sets. An unknown variable, or any other type kind, gives an empty list.
 */
namespace Zenranix.Modeler.XPathConstraints
{
    using System.Collections.Generic;
    using Zenranix.Modeler.Common;
    using Zenranix.Modeler.DomainModels;
    using Zenranix.Modeler.Utility.TextEditor;
    using Zenranix.Modeler.Properties;
    using System.Drawing;

    // AutoCompletionState that suggests attributes and associations for a
    // variable
    internal class VariableMemberState : AutoCompletionState
    {
        private readonly string variableName;
        private readonly XPathConstraintContext context;

        private static readonly Image attributeImage = Resources.attribute;
        private static readonly Image associationImage = Resources.association;

        internal VariableMemberState(string variableName, XPathConstraintContext context)
        {
            this.variableName = variableName;
            this.context = context;
        }

        internal override List<AutoCompletionItem> GetAutoCompletionItems(string completionText)
        {
            List<AutoCompletionItem> items = new List<AutoCompletionItem>();
            // An unknown variable name yields null here and therefore an empty list.
            XPathVariable variable = context.FindVariable(variableName);
            if (variable != null)
            {
                var variableType = variable.Type;
                // Only Object kind is expanded; every other kind of variable type returns the
                // empty list.
                if (variableType.Kind == DataTypeKind.Object)
                {
                    AddContextObjectItems(items, variableType.Entity, completionText);
                }
            }
            return items;
        }

        private void AddContextObjectItems(List<AutoCompletionItem> items, 
            IEntity contextObject, string completionText)
        {
            // A variable of object type without a resolved entity contributes nothing.
            if (contextObject == null)
            {
                return;
            }
            // attributes
            foreach (IAttr attr in contextObject.GetAttributes(true, true, true))
            {
                if (attr.Type == AttributeType.Binary || attr.Type == AttributeType.HashString)
                {
                    // non-comparable attributes are not entered here
                    continue;
                }
                items.Add(new AutoCompletionItem(
                    attr.Name, attr.NameAndType, VariableMemberState.attributeImage));
            }
            // associations in normal direction
            foreach (IAssociation association in contextObject.GetAssociations(true, 
                AssociationDirection.Normal, AssociationType.Reference, true))
            {
                // Same prefix form as for the context object: the name two containers up, a dot,
                // then the association name.
                string oppositeModuleName = association.Container.Container.Name;
                string autoCompletionText = oppositeModuleName + "." + association.Name;
                items.Add(new AutoCompletionItem(autoCompletionText, VariableMemberState.associationImage));
            }
        }
    }
}
