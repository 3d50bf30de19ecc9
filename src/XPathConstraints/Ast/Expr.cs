/*
 * Defines the base node of the XPath constraint syntax tree and the binary-operator node. Each
 * node takes part in several tree passes: PostProcess binds the tree to a constraint context,
 * CollectIdentifiers gathers model references, CheckForErrors adds messages to an ErrorCollection,
 * and GetExprType reports the node's result type. The static CheckType and CheckCompatibleTypes
 * helpers give subclasses one shared way to report type errors against a node's Range. BinaryExpr
 * forwards every pass to both operands, and it runs its own operator checks before it checks the
 * operands.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.XPathConstraints.Ast
{
    /// <summary>
    /// Base class for XPath expressions.
    /// </summary>
    public abstract class Expr
    {
        #region Fields

        /// <summary>
        /// The text range in the document containing the expression.
        /// </summary>
        TextRange range;

        #endregion

        /// <summary>
        /// Because the constructor is internal, only types in this assembly can derive from Expr,
        /// even though the class is public.
        /// </summary>
        internal Expr()
        {
        }

        #region Properties

        /// <summary>
        /// The range is assigned after construction, and every error that names this node is
        /// reported against it.
        /// </summary>
        internal TextRange Range
        {
            get { return this.range; }
            set { this.range = value; }
        }

        #endregion

        #region Abstract methods

        /// <summary>
        /// Gets the return type of the expression.
        /// </summary>
        internal abstract DataType GetExprType(IHasContext context);

        /// <summary>
        /// Called after the expression tree has been constructed, but before any error checking.
        /// </summary>
        internal abstract void PostProcess(XPathConstraintContext context);

        /// <summary>
        /// Collects the identifiers referred to by this expression.
        /// </summary>
        internal abstract void CollectIdentifiers(List<Identifier> identifiers);

        /// <summary>
        /// Checks the expression for errors.
        /// </summary>
        internal abstract void CheckForErrors(IHasContext context, ErrorCollection errors);

        /// <summary>
        /// Visits descendant expressions but not the node itself. Composite nodes call the action
        /// on their direct children and then recurse, while leaf nodes do nothing.
        /// </summary>
        internal abstract void ForEachExpr(Action<Expr> action);

        #endregion

        #region Static methods

        /// <summary>
        /// Reports one error that names every accepted kind. For example, expected kinds Float and
        /// Integer produce "Expression must be of type Float or Integer."
        /// </summary>
        internal static void CheckType(IHasContext context, ErrorCollection errors, Expr expr, params DataTypeKind[] expectedTypes)
        {
            if (!CheckType(context, expr, expectedTypes))
            {
                string types = string.Join(" or ", expectedTypes);
                errors.AddError(string.Format("Expression must be of type {0}.", types), expr.Range);
            }
        }

        /// <summary>
        /// The check is lenient. An Unknown type always passes, so a node whose type could not be
        /// worked out adds no type error here. An Empty type passes unless Boolean is the only
        /// expected kind: with {Boolean} an empty literal fails, but with {Float, Integer, String,
        /// DateTime} it passes.
        /// </summary>
        internal static bool CheckType(IHasContext context, Expr expr, params DataTypeKind[] expectedTypes)
        {
            DataType exprType = expr.GetExprType(context);
            if (exprType.IsUnknown) return true;

            if (exprType.IsEmpty && (expectedTypes.Length != 1 || expectedTypes[0] != DataTypeKind.Boolean))
            {
                return true;
            }

            foreach (DataTypeKind expectedType in expectedTypes)
            {
                if (exprType.Kind == expectedType)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Unlike the DataTypeKind overload, this overload has no Unknown or Empty special case of
        /// its own and leaves the decision entirely to CanBeUsedAs.
        /// </summary>
        internal static void CheckType(IHasContext context, ErrorCollection errors, Expr expr, DataType expectedType)
        {
            if (!CheckType(context, expr, expectedType))
            {
                errors.AddError(string.Format("Expression must be of type {0}.", expectedType), expr.Range);
            }
        }

        internal static bool CheckType(IHasContext context, Expr expr, DataType expectedType)
        {
            DataType exprType = expr.GetExprType(context);
            return exprType.CanBeUsedAs(expectedType);
        }

        /// <summary>
        /// The error is placed at the caller's range, which BinaryExpr passes as the whole
        /// comparison. Both operand types are fetched again so the message can show them.
        /// </summary>
        internal static void CheckCompatibleTypes(IHasContext context, ErrorCollection errors, Expr expr1, Expr expr2, TextRange range)
        {
            if (!CheckCompatibleTypes(context, expr1, expr2))
            {
                errors.AddError(string.Format(
                    "Incompatible expression types: {0}, {1}.",
                    expr1.GetExprType(context),
                    expr2.GetExprType(context)),
                    range);
            }
        }

        /// <summary>
        /// The check is symmetric except for one case. A DateTime left side with a String right
        /// side is accepted outright, but a String left side with a DateTime right side passes only
        /// if CanBeUsedAs allows it.
        /// </summary>
        internal static bool CheckCompatibleTypes(IHasContext context, Expr expr1, Expr expr2)
        {
            DataType type1 = expr1.GetExprType(context);
            DataType type2 = expr2.GetExprType(context);
            
            // DateTimes can be compared with strings in XPath
            if (type1.Kind == DataTypeKind.DateTime && type2.Kind == DataTypeKind.String)
            {
                return true;
            }

            return type1.CanBeUsedAs(type2) || type2.CanBeUsedAs(type1);
        }

        #endregion
    }

    /// <summary>
    /// Represents a binary expression, for example in the form "x = y".
    /// </summary>
    public class BinaryExpr : Expr
    {
        private static readonly string[] ALLOWED_OPERATORS = { "or", "and", "=", "!=", "<", ">", "<=", ">=" };

        #region Fields

        /// <summary>
        /// CheckForErrors switches on this raw operator text. An operator matching none of its
        /// cases gets no operand type checks, but its operands are still checked.
        /// </summary>
        private readonly string op;
        private readonly Expr lhs;
        private readonly Expr rhs;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryExpr"/> class.
        /// </summary>
        internal BinaryExpr(string op, Expr expr1, Expr expr2)
        {
            this.op = op;
            this.lhs = expr1;
            this.rhs = expr2;
        }

        #region Properties

        /// <summary>
        /// Gets the operator.
        /// </summary>
        internal string Op
        {
            get { return this.op; }
        }

        /// <summary>
        /// Gets the left-hand side.
        /// </summary>
        internal Expr Lhs
        {
            get { return this.lhs; }
        }

        /// <summary>
        /// Gets the right-hand side.
        /// </summary>
        internal Expr Rhs
        {
            get { return this.rhs; }
        }

        #endregion

        #region Implementation of Expr

        /// <summary>
        /// Returns Boolean for every operator, because each operator handled here is either logical
        /// or a comparison.
        /// </summary>
        internal override DataType GetExprType(IHasContext context)
        {
            return DataType.Boolean;
        }

        internal override void PostProcess(XPathConstraintContext context)
        {
            this.lhs.PostProcess(context);
            this.rhs.PostProcess(context);
        }

        internal override void CollectIdentifiers(List<Identifier> identifiers)
        {
            this.lhs.CollectIdentifiers(identifiers);
            this.rhs.CollectIdentifiers(identifiers);
        }

        /// <summary>
        /// This node's own errors are added before any errors from its operands, so they come
        /// earlier in the collection.
        /// </summary>
        internal override void CheckForErrors(IHasContext context, ErrorCollection errors)
        {
            // check lhs and rhs for particular operators
            switch (this.op)
            {
                case "or":
                case "and":
                    Expr.CheckType(context, errors, this.lhs, DataTypeKind.Boolean);
                    Expr.CheckType(context, errors, this.rhs, DataTypeKind.Boolean);
                    break;

                case "=":
                case "!=":
                    // rhs can be string in this case
                    if (!this.CheckBoolOrEnum(context, errors))
                    {
                        // Reached when CheckBoolOrEnum did not handle the comparison. For example,
                        // Price = 'abc' gets the general compatibility check and the
                        // association-versus-empty check.
                        CheckCompatibleTypes(context, errors, this.lhs, this.rhs, this.Range);
                        CheckAssociationsNull(context, errors);
                    }
                    break;

                case "<":
                case ">":
                case "<=":
                case ">=":
                    // Ordering operators accept numbers, strings and dates on each side, and both
                    // sides must also be compatible with each other. When a side has the wrong
                    // kind, two errors can result: one from the kind check and one from the
                    // compatibility check.
                    Expr.CheckType(context, errors, this.lhs, DataTypeKind.Float, DataTypeKind.Integer, DataTypeKind.String, DataTypeKind.DateTime);
                    Expr.CheckType(context, errors, this.rhs, DataTypeKind.Float, DataTypeKind.Integer, DataTypeKind.String, DataTypeKind.DateTime);
                    CheckCompatibleTypes(context, errors, this.lhs, this.rhs, this.Range);
                    break;
            }

            this.lhs.CheckForErrors(context, errors);
            this.rhs.CheckForErrors(context, errors);
        }

        #endregion

        /// <summary>
        /// Returns true when it has handled an equality with a string-literal right side against a
        /// Boolean or enumeration left side, even if it reported an error. The caller then skips
        /// the generic checks. Only the right side is tested, so 'true' = Flag is not handled here.
        /// The Boolean match ignores case, so 'TRUE' is accepted, while Active = 'yes' reports
        /// "'yes' is not a valid Boolean value."
        /// </summary>
        private bool CheckBoolOrEnum(IHasContext context, ErrorCollection errors)
        {
            DataType lhsType = this.lhs.GetExprType(context);
            DataType rhsType = this.rhs.GetExprType(context);

            if (this.rhs is LiteralExpr && rhsType.Kind == DataTypeKind.String)
            {
                string rhsValue = ((LiteralExpr)this.rhs).GetText();
                if (lhsType.IsBoolean)
                {
                    if (rhsValue.ToLowerInvariant() != "true" && rhsValue.ToLowerInvariant() != "false")
                    {
                        errors.AddError(string.Format("'{0}' is not a valid Boolean value.", rhsValue), this.Range);
                    }
                    return true;
                }
                else if (lhsType.IsEnumeration)
                {
                    Enumerations.Enumeration enumeration = IdentifierUtil.Resolve<Enumerations.Enumeration>(lhsType.EnumerationId, context);
                    // If the enumeration cannot be resolved, no value error is added, but the
                    // method still returns true.
                    if (enumeration != null && enumeration.FindValue(rhsValue) == null)
                    {
                        errors.AddError(string.Format("'{0}' is not a valid enumeration value for {1}.", rhsValue, lhsType), this.Range);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Catches a path ending in an association step compared with an empty value, on either
        /// side of = or !=.
        /// </summary>
        private void CheckAssociationsNull(IHasContext context, ErrorCollection errors)
        {
            // X and empty are syntactically valid, but not in this case because we don't compare associations anyway
            if ((IsNull(context, this.lhs) && IsAssociation(this.rhs)) || (IsNull(context, this.rhs) && IsAssociation(this.lhs)))
            {
                errors.AddError("Associations cannot be compared to 'empty'.", this.Range);
            }
        }

        private bool IsNull(IHasContext context, Expr expr)
        {
            return expr.GetExprType(context).Kind == DataTypeKind.Empty;
        }

        private bool IsAssociation(Expr expr)
        {
            // Only a LocationPath whose final step is an AssociationStep counts as an association
            // here.
            return (expr is LocationPath) && (((LocationPath)expr).Path.LastStep is AssociationStep);
        }
    
        /// <summary>
        /// Calls the action on both operands before recursing into either, so the lhs and rhs are
        /// visited before their own children.
        /// </summary>
        internal override void ForEachExpr(Action<Expr> action)
        {
            action.Invoke(this.lhs);
            action.Invoke(this.rhs);
            this.lhs.ForEachExpr(action);
            this.rhs.ForEachExpr(action);
        }
    }
}
