/*
 * Represents a $name variable reference, which can be followed by a member path. PostProcess looks
 * the variable up in the constraint context and records either its type or an error message, and
 * CheckForErrors reports that stored message later. The expression's type is the member path's
 * type when the variable is object-typed and a member is present. Otherwise it is the variable's
 * own type, which stays Unknown before PostProcess and after a failed lookup.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;
using System;
using System.Collections.Generic;

namespace Zenranix.Modeler.XPathConstraints.Ast
{
    /// <summary>
    /// Represents a variable expression (e.g. $variableName).
    /// </summary>
    public class VariableExpr : Expr
    {
        #region Fields

        private readonly Antlr.Runtime.IToken token;
        private XPathStep member;

        /// <summary>
        /// Unknown until PostProcess resolves the variable, and left Unknown when the lookup fails
        /// or the type is rejected.
        /// </summary>
        private DataType myType;
        /// <summary>
        /// Holds the message from the last PostProcess, which CheckForErrors reports against this
        /// node's range.
        /// </summary>
        private string variableError;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableExpr"/> class.
        /// </summary>
        public VariableExpr(Antlr.Runtime.IToken token)
        {
            this.token = token;
            this.member = null;
            this.myType = DataType.Unknown;
            this.variableError = null;
        }

        #region Properties

        internal XPathStep Member
        {
            get { return this.member; }
            set { this.member = value; }
        }

        #endregion

        #region Implementation of Expr

        internal override DataType GetExprType(IHasContext context)
        {
            if (this.myType.IsObject && this.member != null)
            {
                return member.Type;
            }
            else
            {
                return this.myType;
            }
        }

        private string VariableName
        {
            // Drops the leading '$', so token text $limit gives limit.
            get { return this.token.Text.Substring(1); }
        }

        internal override void PostProcess(XPathConstraintContext context)
        {
            // Reset so that each run reflects the variables currently in the context.
            this.myType = DataType.Unknown;
            this.variableError = null;

            XPathVariable variable = context.FindVariable(this.VariableName);
            if (variable == null)
            {
                this.variableError = string.Format("Unknown variable '{0}'.", this.VariableName);
            }
            else if (variable.Type.Kind == DataTypeKind.List || variable.Type.Kind == DataTypeKind.Void)
            {
                // List and Void variables are rejected. Their type stays Unknown, so CheckType
                // lets them pass and only this message is reported.
                this.variableError = string.Format("Variable '{0}' has an unsupported type {1}.", variable.Name, variable.Type.Kind.ToString());
            }
            else
            {
                this.myType = variable.Type;
            }

            // The member path is resolved against the variable's entity only for object-typed
            // variables. A member after a variable that is not an object is skipped here without
            // an error.
            if (this.myType.IsObject && this.member != null)
            {
                this.member.PostProcess(context, this.myType.Entity);
            }
        }

        internal override void CollectIdentifiers(List<Identifier> identifiers)
        {
            if (this.member != null)
            {
                this.member.CollectIdentifiers(identifiers);
            }
        }

        internal override void CheckForErrors(IHasContext context, ErrorCollection errors)
        {
            if (this.variableError != null)
            {
                errors.AddError(this.variableError, this.Range);
            }
            if (this.myType.IsObject && this.member != null)
            {
                this.member.CheckForErrors(context, errors, this.myType.Entity);
            }
        }

        /// <summary>
        /// Does nothing, so the member path is not visited.
        /// </summary>
        internal override void ForEachExpr(Action<Expr> action)
        {
        }

        #endregion
    }
}
