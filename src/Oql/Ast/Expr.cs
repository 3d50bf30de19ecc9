/*
 * Base of OQL expression nodes, where each node reports its type, resolves names in PostProcess,
 * gathers identifiers and referenced columns, and records errors. Static CheckType helpers test an
 * expression against a set of kinds or against a single DataType, and CheckCompatibleTypes tests
 * two expressions in both directions. The overloads taking an ErrorCollection add an error at the
 * expression's range when their test fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
	public abstract class Expr : OqlAstNode
	{
		internal abstract Common.DataType GetExprType(IHasContext context);

		internal abstract void PostProcess(OqlQueryContext context, OqlScope scope);

		internal abstract void CollectIdentifiers(List<Common.Identifier> identifiers);

		internal abstract void CheckForErrors(IHasContext context, ErrorCollection errors);

		internal abstract void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate);


		internal static void CheckType(IHasContext context, ErrorCollection errors, Expr expr,
		                               params DataTypeKind[] expectedTypes)
		{
			if (!CheckType(context, expr, expectedTypes))
			{
				// The message joins the kinds with ' or ', e.g. 'Expression must be of type
				// Integer or Float.'
				errors.AddError(string.Format("Expression must be of type {0}.", string.Join(" or ", expectedTypes)),
				                expr.Range);
			}
		}

		internal static bool CheckType(IHasContext context, Expr expr, params DataTypeKind[] expectedTypes)
		{
			DataType exprType = expr.GetExprType(context);
			if (exprType.IsUnknown)
			{
				// If error type is unknown, we ignore.
				return true;
			}
			if (exprType.IsEmpty)
			{
				if (expectedTypes.Length != 1 || expectedTypes[0] != DataTypeKind.Boolean)
				{
					// An empty type is accepted unless only a boolean is expected.
					return true;
				}
			}
			// Otherwise the kind must match a listed one exactly, so Integer against Float alone
			// fails because no widening is applied here.
			foreach (DataTypeKind type in expectedTypes)
			{
				if (exprType.Kind == type)
				{
					return true;
				}
			}
			return false;
		}

		internal static void CheckType(IHasContext context, ErrorCollection errors, Expr expr, DataType expectedType)
		{
			if (!CheckType(context, expr, expectedType))
			{
				errors.AddError(string.Format("Expression must be of type {0}.", expectedType), expr.Range);
			}
		}

		internal static bool CheckType(IHasContext context, Expr expr, DataType expectedType)
		{
			return expr.GetExprType(context).CanBeUsedAs(expectedType);
		}

		internal static void CheckCompatibleTypes(IHasContext context, ErrorCollection errors, Expr expr1, Expr expr2, TextRange range)
		{
			if (!CheckCompatibleTypes(context, expr1, expr2))
			{
				errors.AddError(string.Format("Incompatible expression types: {0}, {1}.", 
					expr1.GetExprType(context), expr2.GetExprType(context)), range);
			}
		}
		
		internal static bool CheckCompatibleTypes(IHasContext context, Expr expr1, Expr expr2)
		{
			DataType type1 = expr1.GetExprType(context);
			DataType type2 = expr2.GetExprType(context);
			// Compatible if either type can be used as the other, so argument order does not
			// matter.
			return type1.CanBeUsedAs(type2) || type2.CanBeUsedAs(type1);
		}
	}
}
