/*
 * Represents a conditional with a condition and two branches. The result type is derived from the
 * two branch types, while the condition only has to be Boolean when errors are checked. The other
 * traversals visit the condition, the then-branch and the else-branch in that order.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.MicroFlows.Expressions.Ast
{
	public class IfExpr : Expr
	{
		private readonly Expr condition;
		private readonly Expr thenExpr;
		private readonly Expr elseExpr;

		internal IfExpr(Expr condition, Expr thenExpr, Expr elseExpr)
		{
			this.condition = condition;
			this.thenExpr = thenExpr;
			this.elseExpr = elseExpr;
		}

		internal override DataType GetDataType(IHasContext context)
		{
			DataType type1 = thenExpr.GetDataType(context);
			DataType type2 = elseExpr.GetDataType(context);

			// The order of these tests matters. An Unknown or incompatible branch makes the whole
			// result Unknown first. An empty branch then takes the other branch's type, so a
			// condition giving 5 or empty yields Integer.
			if (type1.IsUnknown || type2.IsUnknown || !CheckCompatibleTypes(type1, type2))
				return DataType.Unknown;
			else if (type2.IsEmpty)
				return type1;
			else if (type1.IsEmpty)
				return type2;
			else if (type1.Kind == DataTypeKind.Object && type2.Kind == DataTypeKind.Object)
			{
				var t1Entity = type1.Entity;
				var t2Entity = type2.Entity;
				if (t1Entity != null && t2Entity != null)
				{
					// Return t2, since predicates require that x and y types are compatible, and in such a case the most specialized type is returned
					if (t1Entity.GeneralizationsIncludingSelf().Contains(t2Entity))
						return type2;
					else
						return type1;
				}

				// Two object branches yield Unknown when either branch type has no entity.
				return DataType.Unknown;
			}
			else if (type1.Kind == DataTypeKind.Float || type2.Kind == DataTypeKind.Float)
				return DataType.Float;
			else
				return type1;
		}

		internal override void PostProcess(MicroFlowExpressionContext context)
		{
			condition.PostProcess(context);
			thenExpr.PostProcess(context);
			elseExpr.PostProcess(context);
		}

		internal override void CollectIdentifiers(IHasContext context, List<Identifier> identifiers)
		{
			condition.CollectIdentifiers(context, identifiers);
			thenExpr.CollectIdentifiers(context, identifiers);
			elseExpr.CollectIdentifiers(context, identifiers);
		}

		internal override void CheckForErrors(IHasContext context, ErrorCollection errors, bool allowReferences)
		{
			// This node's own checks (a Boolean condition and compatible branches) run before the
			// subexpressions are checked, so its errors come first.
			CheckType(context, errors, condition, DataTypeKind.Boolean);
			CheckCompatibleTypes(context, errors, thenExpr, elseExpr, Range);

			condition.CheckForErrors(context, errors, allowReferences);
			thenExpr.CheckForErrors(context, errors, allowReferences);
			elseExpr.CheckForErrors(context, errors, allowReferences);
		}

		internal override void FixConstants(string sharedModuleName)
		{
			condition.FixConstants(sharedModuleName);
			thenExpr.FixConstants(sharedModuleName);
			elseExpr.FixConstants(sharedModuleName);
		}
	}
}
