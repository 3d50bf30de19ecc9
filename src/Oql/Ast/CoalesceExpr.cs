/*
 * COALESCE call node that starts with one argument, with further arguments added through the
 * internal Arguments list. Post-processing, identifier collection and column collection recurse
 * into every argument, while type checking compares each later argument with the first.
 */
using System;
using System.Collections.Generic;
using Antlr.Runtime;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;
using Zenranix.Modeler.DomainModels;

namespace Zenranix.Modeler.Oql.Ast
{
	public class CoalesceExpr : Expr
	{
		readonly List<Expr> arguments;

		internal CoalesceExpr(Expr expr)
		{
			arguments = new List<Expr>();
			arguments.Add(expr);
		}

		internal List<Expr> Arguments
		{
			get { return arguments; }
		}

		internal override DataType GetExprType(IHasContext context)
		{
			// The first argument sets the type, widened to Float when it is Integer and any
			// argument is Float. For example, COALESCE(intCol, 1.5) is typed Float.
			var result = arguments[0].GetExprType(context);
			if (result.Kind == DataTypeKind.Integer && arguments.Exists(a => a.GetExprType(context).Kind == DataTypeKind.Float))
			{
				result = DataType.Float;
			}
			return result;
		}

		internal override void PostProcess(OqlQueryContext context, OqlScope scope)
		{
			foreach (var argument in arguments)
			{
				argument.PostProcess(context, scope);
			}
		}

		internal override void CollectIdentifiers(List<Common.Identifier> identifiers)
		{
			foreach (var argument in arguments)
			{
				argument.CollectIdentifiers(identifiers);
			}
		}

		internal override void CheckForErrors(IHasContext context, ErrorCollection errors)
		{
			// Starts at 1 because each argument is compared with the first; a pair is compatible
			// if either type can be used as the other.
			for (int i = 1; i < arguments.Count; i++)
			{
				if (!CheckCompatibleTypes(context, arguments[0], arguments[i]))
				{
					errors.AddError(string.Format("Incompatible types in arguments to function 'COALESCE': {0}, {1}.",
						arguments[0].GetExprType(context), arguments[i].GetExprType(context)), arguments[i].Range);
				}
			}
			foreach (var argument in arguments)
			{
				argument.CheckForErrors(context, errors);
			}

		}

		internal override void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate)
		{
			foreach (var argument in arguments)
			{
				argument.CollectReferredColumns(columns, inAggregate);
			}
		}
	}
}
