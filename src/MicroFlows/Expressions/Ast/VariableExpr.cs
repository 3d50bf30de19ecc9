/*
 * Two expression nodes: a variable reference with an optional member path, and a server token.
 * VariableExpr.PostProcess resolves the variable in the microflow context and caches its type and
 * any lookup error, which GetDataType and CheckForErrors then read, so it must run first.
 * XasTokenExpr keeps no state and derives its type from the token text on each call.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;
using ErrorCollection = Zenranix.Modeler.Utility.TextEditor.ErrorCollection;

namespace Zenranix.Modeler.MicroFlows.Expressions.Ast
{
	public class VariableExpr : Expr
	{
		private readonly Antlr.Runtime.IToken variableToken;
		private PathStep member;
		/// <summary>
		/// Set by PostProcess; stays Unknown, with no error, until that runs.
		/// </summary>
		private DataType myType;
		private string variableError;

		internal VariableExpr(Antlr.Runtime.IToken variableToken)
		{
			this.variableToken = variableToken;
			this.member = null;
			this.myType = DataType.Unknown;
			this.variableError = null;
		}

		internal string VariableName
		{
			// Drops the first character, so token text '$Order' gives 'Order'.
			get { return this.variableToken.Text.Substring(1); }
		}

		internal PathStep Member
		{
			get { return this.member; }
			set { this.member = value; }
		}

		internal override DataType GetDataType(IHasContext context)
		{
			// A member path changes the type only for an object variable; otherwise the variable's
			// own type is returned.
			if (this.myType.IsObject && this.member != null)
			{
				return this.member.Type;
			}
			else
			{
				return this.myType;
			}
		}

		internal override void PostProcess(MicroFlowExpressionContext context)
		{
			// Reset first so a later run against a changed context keeps no stale type or error.
			this.myType = DataType.Unknown;
			this.variableError = null;

			Variable var = context.FindVariable(this.VariableName);
			if (var == null)
			{
				// not found or not in scope
				this.variableError = string.Format("Unknown variable '{0}'. Perhaps the variable is not in scope.", this.VariableName);
			}
			else
			{
				this.myType = var.DataType;
			}

			// An unknown variable leaves myType Unknown, so its members are never resolved.
			if (this.myType.IsObject && this.member != null)
			{
				this.member.PostProcess(context, this.myType.Entity);
			}
		}

		internal override void CollectIdentifiers(IHasContext context, List<Identifier> identifiers)
		{
			if (this.member != null)
			{
				this.member.CollectIdentifiers(context, identifiers);
			}
		}

		internal override void CheckForErrors(IHasContext context, ErrorCollection errors, bool allowReferences)
		{
			// A lookup failure suppresses the not-an-object message, so at most one of the two is
			// reported.
			if (this.variableError != null)
			{
				errors.AddError(this.variableError, this.Range);
			}
			else if (!this.myType.IsObject && this.member != null)
			{
				errors.AddError(String.Format("Variable '{0}' has no members as it is not of type Object.", this.VariableName), this.Range);
			}

			if (this.myType.IsObject && this.member != null) {
				// The early return skips checking the rest of the member path once a disallowed
				// association step is found.
				if (!allowReferences && this.member is AssociationStep) {
					errors.AddError("References are not allowed here.", this.Range);
					return;
				}
				this.member.CheckForErrors(context, errors, this.myType.Entity);
			}
		}

		internal override void FixConstants(string sharedModuleName)
		{
		}
	}

	public class XasTokenExpr : Expr
	{
		private readonly string xasToken;

		internal XasTokenExpr(string xasToken)
		{
			this.xasToken = xasToken;
		}

		internal override DataType GetDataType(IHasContext context)
		{
			switch (this.xasToken)
			{
			case "CurrentUser":
				return DataType.Object(SystemModule.UserId, context);
			case "CurrentDateTime":
				return DataType.DateTime;
			default:
				// Begin/end tokens are typed DateTime like CurrentDateTime; any other text gives
				// Unknown.
				if (XasTokens.GetBeginEndTokens().Contains(this.xasToken))
				{
					return DataType.DateTime;
				}
                return DataType.Unknown;
			}
		}

		internal override void PostProcess(MicroFlowExpressionContext context)
		{	
		}

		internal override void CollectIdentifiers(IHasContext context, List<Identifier> identifiers)
		{
		}

		internal override void CheckForErrors(IHasContext context, ErrorCollection errors, bool allowReferences)
		{
			DataType dataType = this.GetDataType(context);
			// An Unknown type is the only sign of an unrecognised token; the stored name is
			// rewrapped in '[%' '%]' for the message.
			if (dataType.Kind == DataTypeKind.Unknown)
			{
				errors.AddError("Unknown XAS token '[%" + this.xasToken + "%]'.", this.Range);
			}
		}

		internal override void FixConstants(string sharedModuleName)
		{
		}
	}
}
