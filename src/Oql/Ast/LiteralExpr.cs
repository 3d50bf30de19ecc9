/*
 * Represents a literal whose value is null, a long, a double or a parser token holding a quoted
 * string. Quoted strings may be token expressions that XasTokens parses into a type. One kind of
 * token expression names a user role. PostProcess turns it into an identifier, which later passes
 * collect and resolve. When that identifier changes, the token text is rewritten in place.
 */
using Antlr.Runtime;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.TextEditor;
using System.Collections.Generic;

namespace Zenranix.Modeler.Oql.Ast
{
	public class LiteralExpr : Expr
	{
		private readonly object value;
		/// <summary>
		/// Recomputed on every PostProcess call; null when the literal names no user role.
		/// </summary>
		private UserRoleIdentifier userRoleId;

		internal LiteralExpr(object value)
		{
			this.value = value;
		}

		/// <summary>
		/// Drops the first and last characters of the token text, so a token with text 'abc' (with
		/// its quotes) gives abc.
		/// </summary>
		internal string GetText()
		{
			Validate.Precondition(value is IToken, "literal expression is not of type string");
			IToken token = (IToken)value;
			return token.Text.Substring(1, token.Text.Length - 2);
		}

		/// <summary>
		/// The type is chosen by the runtime kind of the value: null gives Empty, long gives
		/// Integer, double gives Float, a plain string gives String, and anything else gives
		/// Unknown.
		/// </summary>
		internal override DataType GetExprType(IHasContext context)
		{
			if (value == null) {
                return DataType.Empty;
            }
            if (value is long) {
                return DataType.Integer;
            }
            if (value is double) {
                return DataType.Float;
            }
            if (value is IToken) {
				string str = GetText();
                // A token expression takes the type that ParseTokenExpression returns instead of
                // String.
                if (XasTokens.IsTokenExpression(str)) {
                    DataType type;
                    string token;
					XasTokens.ParseTokenExpression(context, str, out token, out type);
					return type;
				}
				return DataType.String;
			}
            return DataType.Unknown;
		}

		internal override void PostProcess(OqlQueryContext context, OqlScope scope)
		{
            userRoleId = null;
            if (value is IToken) {
                string text = GetText();
                if (XasTokens.IsTokenExpression(text)) {
                    Result<string> userRoleName = XasTokens.GetUserRoleName(text);
                    if (userRoleName.Successful) {
                        userRoleId = new UserRoleIdentifier(userRoleName.Value);
                        // On a rename, the token text is rebuilt from the identifier's current
                        // name in the same quoted user-role form.
                        userRoleId.Changed += () => ((IToken)value).Text = string.Format("'[%UserRole_{0}%]'", userRoleId.Name);
                    }
                }
            }
		}

		internal override void CollectIdentifiers(List<Identifier> identifiers)
		{
			if (userRoleId != null) {
				identifiers.Add(userRoleId);
			}
		}

		internal override void CheckForErrors(IHasContext context, ErrorCollection errors)
		{
            if (value is IToken) {
				string text = GetText();
				DataType type;
				string message;
                // If parsing fails, the out string holds the error message that is reported.
                if (XasTokens.IsTokenExpression(text) && !XasTokens.ParseTokenExpression(context, text, out message, out type)) {
					errors.AddError(message, Range);
				}
			}
			// Reports a user role that does not resolve in the given context.
			if (userRoleId != null && IdentifierUtil.Resolve<UserRole>(userRoleId, context) == null) {
				errors.AddError(string.Format("Unknown {0}.", Description.TypeAndName(userRoleId, true, true)), Range);
			}
		}

		/// <summary>
		/// A literal refers to no columns.
		/// </summary>
		internal override void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate)
		{
		}
	}
}
