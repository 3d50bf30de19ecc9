/*
 * Holds a literal value, which is null for empty, a long, a double, or a parser token for a quoted
 * string. A quoted string can be a token expression that XasTokens parses to get its type. In
 * PostProcess, a user-role token becomes a UserRoleIdentifier that CollectIdentifiers reports, and
 * renaming that identifier rewrites the token's text. PostProcess also records whether the
 * current-object token is allowed, and CheckForErrors reads that flag afterwards, so PostProcess
 * must run first.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.XPathConstraints.Ast
{
    /// <summary>
    /// Represents a literal expression (e.g. x != 'empty').
    /// </summary>
    public class LiteralExpr : Expr
    {
        #region Fields

        /// <summary>
        /// The value is null, long, double or an Antlr IToken, and GetExprType maps each of these
        /// to a type.
        /// </summary>
        private readonly object value;
        private bool allowCurrentObject;
        /// <summary>
        /// Set only by PostProcess. It stays null unless the literal is a user-role token.
        /// </summary>
        private UserRoleIdentifier userRoleId;
        
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="LiteralExpr"/> class.
        /// </summary>
        internal LiteralExpr(object value)
        {
            this.value = value;
        }

        #region Implementation of Expr

        /// <summary>
        /// Requires a token value, then strips the first and last characters, which are the quotes.
        /// For example, token text 'abc' becomes abc.
        /// </summary>
        internal string GetText()
        {
            Validate.Precondition(this.value is Antlr.Runtime.IToken, "literal expression is not of type string");

            Antlr.Runtime.IToken this_value = (Antlr.Runtime.IToken)this.value;
            return this_value.Text.Substring(1, this_value.Text.Length - 2);
        }

        /// <summary>
        /// For a token expression, the parsed type is returned and the parse error is thrown away
        /// here, because CheckForErrors reports it. A value of any other runtime type gives
        /// Unknown, which CheckType accepts.
        /// </summary>
        internal override DataType GetExprType(IHasContext context)
        {
            if (this.value == null)
            {
                return DataType.Empty;
            }
            else if (this.value is long)
            {
                return DataType.Integer;
            }
            else if (this.value is double)
            {
                return DataType.Float;
            }
            else if (this.value is Antlr.Runtime.IToken)
            {
                string text = this.GetText();
                if (XasTokens.IsTokenExpression(text))
                {
                    string error;
                    DataType dataType;
                    XasTokens.ParseTokenExpression(context, text, out error, out dataType);
                    return dataType;
                }
                else
                {
                    return DataType.String;
                }
            }
            else
            {
                return DataType.Unknown;
            }
        }

        internal override void PostProcess(XPathConstraintContext context)
        {
            // Recorded for CheckForErrors, which has no XPathConstraintContext of its own to read
            // it from.
            this.allowCurrentObject = context.AllowCurrentObject;

            // Reset first, so that running PostProcess again does not keep an identifier from an
            // earlier run.
            this.userRoleId = null;
            if (this.value is Antlr.Runtime.IToken)
            {
                string text = this.GetText();
                if (XasTokens.IsTokenExpression(text))
                {
                    Result<string> userRoleName = XasTokens.GetUserRoleName(text);
                    if (userRoleName.Successful)
                    {
                        this.userRoleId = new UserRoleIdentifier(userRoleName.Value);
                        // When the role is renamed, the token text is rewritten with the new name
                        // inside quotes, so that later text output and GetText reflect the rename.
                        this.userRoleId.Changed += delegate()
                        {
                            ((Antlr.Runtime.IToken)this.value).Text = "'[%UserRole_" + this.userRoleId.Name + "%]'";
                        };
                    }
                }
            }
        }

        internal override void CollectIdentifiers(List<Identifier> identifiers)
        {
            if (this.userRoleId != null)
            {
                identifiers.Add(this.userRoleId);
            }
        }

        internal override void CheckForErrors(IHasContext context, ErrorCollection errors)
        {
            if (this.value is Antlr.Runtime.IToken)
            {
                string text = this.GetText();
                if (XasTokens.IsTokenExpression(text))
                {
                    string error;
                    DataType dataType;
                    // A token that fails to parse reports the parser's message. A parsed token is
                    // then checked for the current-object type only when that type is not allowed.
                    if (!XasTokens.ParseTokenExpression(context, text, out error, out dataType))
                    {
                        errors.AddError(error, this.Range);
                    }
                    else if (!this.allowCurrentObject)
                    {
                        XasTokens.XasTokenType tokenType;
                        XasTokens.CheckTokenType(text, out tokenType, ref error);
                        if (tokenType == XasTokens.XasTokenType.CurrentObject)
                        {
                            errors.AddError("Invalid token '[%CurrentObject%]'.", this.Range);
                        }
                    }
                }
            }

            // Runs independently of the parse check above, so an unresolved role adds its own
            // "Unknown" error.
            if (this.userRoleId != null && IdentifierUtil.Resolve<UserRole>(this.userRoleId, context) == null)
            {
                errors.AddError("Unknown " + Description.TypeAndName(this.userRoleId, true, true) + ".", this.Range);
            }
        }
        
        /// <summary>
        /// A literal has no child expressions.
        /// </summary>
        internal override void ForEachExpr(Action<Expr> action)
        {
        }

        #endregion
    }
}
