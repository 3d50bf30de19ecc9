/*
 * A one-time project conversion for every stored ListOperationsAction. It turns the action's old
 * flat form, an operation enum plus loose variable names, attribute ID and expression, into an
 * operation object assigned to Operation. Intersect, Subtract, Union, Contains and Equals copy the
 * two variable names into ListName and SecondListOrObjectName. Find and Filter instead copy the
 * first variable name, the attribute ID and the expression. Each new operation is constructed with
 * its owning action.
 */
namespace Zenranix.Modeler.MicroFlows.Actions.List.ListOperationsActions
{
	using System;
	using System.Collections.Generic;
	using Zenranix.Modeler.Core;
	using Zenranix.Modeler.MicroFlows.Actions.List.ListOperationsActions.Operations.BinaryOperations;
	using Zenranix.Modeler.MicroFlows.Actions.List.ListOperationsActions.Operations.InspectsAttributes;
	using Zenranix.Modeler.Projects.Conversions;
	using Zenranix.Modeler.Storage;

	class ListOperationsActionConversion : OneTimeConversionBase
	{
		public override string Name
		{
			get { return "ConvertListOperationsActions"; }
		}

		public override void Convert(IProject project)
		{
			foreach (var action in project.GetAllStorageObjects<ListOperationsAction>())
			{
				// An OldOperation value with no case here leaves Operation unchanged.
				switch (action.OldOperation)
				{
					case ListOperationsEnum.Intersect:
						var intersect = new Intersect(action);
						intersect.ListName = action.OldVariable1Name;
						intersect.SecondListOrObjectName = action.OldVariable2Name;
						action.Operation = intersect;
						break;
					case ListOperationsEnum.Subtract:
						var subtract = new Subtract(action);
						subtract.ListName = action.OldVariable1Name;
						subtract.SecondListOrObjectName = action.OldVariable2Name;
						action.Operation = subtract;
						break;
					case ListOperationsEnum.Union:
						var union = new Union(action);
						union.ListName = action.OldVariable1Name;
						union.SecondListOrObjectName = action.OldVariable2Name;
						action.Operation = union;
						break;
					case ListOperationsEnum.Contains:
						var contains = new Contains(action);
						contains.ListName = action.OldVariable1Name;
						contains.SecondListOrObjectName = action.OldVariable2Name;
						action.Operation = contains;
						break;
					case ListOperationsEnum.Equals:
						var equals = new Equals(action);
						equals.ListName = action.OldVariable1Name;
						equals.SecondListOrObjectName = action.OldVariable2Name;
						action.Operation = equals;
						break;
					case ListOperationsEnum.Find:
						var find = new Find(action);
						find.ListName = action.OldVariable1Name;
						find.AttributeId = action.OldAttributeId;
						find.Expression = action.OldExpression;
						action.Operation = find;
						break;
					case ListOperationsEnum.Filter:
						var filter = new Filter(action);
						filter.ListName = action.OldVariable1Name;
						filter.AttributeId = action.OldAttributeId;
						filter.Expression = action.OldExpression;
						action.Operation = filter;
						break;
				}
				// FixIDs runs on every action, including those whose old operation matched no
				// case.
				FixIDs(action);
			}
		}
	}
}
