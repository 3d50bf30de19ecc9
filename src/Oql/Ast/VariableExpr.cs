/*
 * An expression that refers to a query parameter by name. PostProcess looks up its type in the
 * query context and records an error message if no parameter is found. CheckForErrors only reports
 * that message, so it must run after PostProcess.
 */
using System;
using System.Collections.Generic;
using Antlr.Runtime;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DataSets;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
	public class VariableExpr : Expr
	{
		private readonly IToken variableToken;
		private DataType myType;
		private string variableError;

		internal VariableExpr(IToken variableToken)
		{
			this.variableToken = variableToken;
			this.myType = DataType.Unknown;
			this.variableError = null;
		}

		internal string VariableName
		{
			// Drops the token's first character, the prefix that marks a variable, and leaves the
			// bare parameter name.
			get { return this.variableToken.Text.Substring(1); }
		}

		internal override DataType GetExprType(IHasContext context)
		{
			return myType;
		}

		internal override void PostProcess(OqlQueryContext context, OqlScope scope)
		{
			// Resetting both fields lets PostProcess run again without a type or error left over
			// from an earlier pass.
			this.myType = DataType.Unknown;
			this.variableError = null;

			DataSetParameter parameter = context.FindParameter(VariableName);
			// FindParameter also returns null when the name was declared more than once, so
			// duplicates are reported here as unknown.
			if (parameter == null)
			{
				variableError = String.Format("Unknown parameter '{0}'.", VariableName);
			}
			else
			{
				this.myType = parameter.Type;
			}
		}

		internal override void CollectIdentifiers(List<Common.Identifier> identifiers)
		{
		}

		internal override void CheckForErrors(IHasContext context, ErrorCollection errors)
		{
			if (variableError != null)
			{
				errors.AddError(variableError, base.Range);
			}
		}

		internal override void CollectReferredColumns(List<ColumnInfo> columns, Boolean inAggregate)
		{
		}
	}
}
