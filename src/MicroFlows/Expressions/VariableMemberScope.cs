/*
 * Lists the attributes and associations that can follow a variable name in an expression. GetItems
 * resolves the variable in the context and fills items only when it is of Object kind, so an
 * unknown variable, a non-object type or a null entity all give an empty list.
 */
using System.Collections.Generic;

using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility.TextEditor;

using Image = System.Drawing.Image;

namespace Zenranix.Modeler.MicroFlows.Expressions
{
	class VariableMemberScope : AutoCompletionScope
	{
		private readonly string variableName;
		private readonly MicroFlowExpressionContext context;

		internal VariableMemberScope(string variableName, MicroFlowExpressionContext context)
		{
			this.variableName = variableName;
			this.context = context;
		}

		internal override List<AutoCompletionItem> GetItems(string completionText)
		{
			List<AutoCompletionItem> items = new List<AutoCompletionItem>();

			Variable var = this.context.FindVariable(this.variableName);
			if (var != null)
			{
				DataType varDataType = var.DataType;
				if (varDataType.Kind == DataTypeKind.Object) {
					this.AddContextObjectItems(items, var.DataType.Entity);
				}
			}

			return items;
		}

		private void AddContextObjectItems(List<AutoCompletionItem> items, IEntity contextObject)
		{
			if (contextObject == null)
			{
				return;
			}

			foreach (IAttr attribute in contextObject.GetAttributes(true, true, true))
			{
				// Hash-string attributes are left out of the suggestions.
				if (attribute.Type != AttributeType.HashString)
				{
					items.Add(new AutoCompletionItem(attribute.Name, attribute.NameAndType, attributeImage));
				}
			}

			// Only references and reference sets in the normal direction are offered, each
			// qualified by the name found two container levels above the association, as in
			// 'Sales.Order_Customer'.
			foreach (IAssociation association in contextObject.GetAssociations(true, AssociationDirection.Normal, AssociationType.Reference | AssociationType.ReferenceSet, true))
			{
				string confinedBy = association.Container.Container.Name;
				string qualifiedAssocName = confinedBy + "." + association.Name;
				items.Add(new AutoCompletionItem(qualifiedAssocName, associationImage));
			}
		}

		private static readonly Image attributeImage = Resources.attribute;
		private static readonly Image associationImage = Resources.association;
	}
}
