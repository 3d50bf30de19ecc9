/*
 * Wraps the condition inside a step's square brackets and forwards each tree pass to the wrapped
 * expression. In error checking, the condition must be usable as Boolean according to
 * DataType.CanBeUsedAs, and then the expression checks itself.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.XPathConstraints.Ast
{
    /// <summary>
    /// Represents a predicate for a particular XPath step (e.g. Person[Name = 'Smith'])
    /// </summary>
    public class XPathPredicate
    {
        #region Fields
        
        private readonly Expr expr;
        /// <summary>
        /// This range is kept separately from the wrapped expression's own Range.
        /// </summary>
        private TextRange range;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="XPathPredicate"/> class.
        /// </summary>
        internal XPathPredicate(Expr expr)
        {
            this.expr = expr;
        }

        #region Properties

        internal Expr Expr
        {
            get { return this.expr; }
        }

        internal TextRange Range
        {
            get { return this.range; }
            set { this.range = value; }
        }

        #endregion

        internal void PostProcess(XPathConstraintContext context)
        {
            this.expr.PostProcess(context);
        }

        internal void CollectIdentifiers(List<Identifier> identifiers)
        {
            this.expr.CollectIdentifiers(identifiers);
        }

        internal void CheckForErrors(IHasContext context, ErrorCollection errors)
        {
            // This uses the DataType overload, so the Unknown and Empty leniency of the
            // DataTypeKind overload does not apply.
            Expr.CheckType(context, errors, this.expr, DataType.Boolean);
            this.expr.CheckForErrors(context, errors);
        }

        internal void ForEachExpr(Action<Expr> action)
        {
            // Unlike Expr.ForEachExpr, the wrapped expression itself is visited before its
            // descendants.
            action.Invoke(this.expr);
            this.expr.ForEachExpr(action);
        }
    }
}
