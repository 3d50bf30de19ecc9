/*
 * Binary operator node of the microflow expression tree. It keeps the operator text and its two
 * operand subtrees. Post-processing, identifier collection, constant fixing and error checking
 * each recurse into the left operand, then the right. GetDataType derives the result type from the
 * operator and the operand types. CheckForErrors first validates the operand kinds the operator
 * accepts, then checks each operand's own subtree.
 */
using System.Collections.Generic;
using System;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility.TextEditor;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.MicroFlows.Expressions.Ast
{
    public class BinaryExpr : Expr
    {
        private readonly string op;
        private readonly Expr lhs;
        private readonly Expr rhs;

        internal BinaryExpr(string op, Expr lhs, Expr rhs)
        {
            this.op = op;
            this.lhs = lhs;
            this.rhs = rhs;
        }

        internal override DataType GetDataType(IHasContext context)
        {
            // Both operand types are computed even for logical and comparison operators, whose
            // result is always Boolean.
            DataType lhsType = lhs.GetDataType(context);
            DataType rhsType = rhs.GetDataType(context);
            switch (op)
            {
                case "or":
                case "and":
                case "=":
                case "!=":
                case ">":
                case "<":
                case ">=":
                case "<=":
                    return DataType.Boolean;

                case "+":
                    // String is checked before Float. Example: "a" + 1.5 gives String, 1 + 2.5
                    // gives Float, and 1 + 2 falls through to the left type, Integer.
                    if (lhsType.Kind == DataTypeKind.String || rhsType.Kind == DataTypeKind.String)
                        return DataType.String;
                    if (lhsType.Kind == DataTypeKind.Float || rhsType.Kind == DataTypeKind.Float)
                        return DataType.Float;
                    return lhsType;

                case "-":
                case "*":
                case "mod":
                    if (lhsType.Kind == DataTypeKind.Float || rhsType.Kind == DataTypeKind.Float)
                        return DataType.Float;
                    // With no Float operand the left type wins, so 7 mod 2 stays Integer.
                    return lhsType;

                // Division always yields Float, even for 4 div 2.
                case ":":
                case "div":
                    return DataType.Float;

                default:
                    // Any operator text outside the fourteen handled cases throws instead of
                    // guessing a type.
                    throw new InvalidOperationException("Invalid operator '" + op + "'.");
            }
        }

        internal override void PostProcess(MicroFlowExpressionContext context)
        {
            lhs.PostProcess(context);
            rhs.PostProcess(context);
        }

        internal override void CollectIdentifiers(IHasContext context, List<Identifier> identifiers)
        {
            lhs.CollectIdentifiers(context, identifiers);
            rhs.CollectIdentifiers(context, identifiers);
        }

        internal override void CheckForErrors(IHasContext context, ErrorCollection errors, bool allowReferences)
        {
            // No default case here, so an unknown operator gets no operand-kind check but its
            // subtrees are still checked below.
            switch (op)
            {
                case "or":
                case "and":
                    CheckType(context, errors, lhs, DataTypeKind.Boolean);
                    CheckType(context, errors, rhs, DataTypeKind.Boolean);
                    break;

                case "=":
                case "!=":
                    CheckCompatibleTypes(context, errors, lhs, rhs, Range);
                    break;

                case ">":
                case "<":
                case ">=":
                case "<=":
                    CheckType(context, errors, lhs, DataTypeKind.Integer, DataTypeKind.Float, DataTypeKind.String, DataTypeKind.DateTime);
                    CheckType(context, errors, rhs, DataTypeKind.Integer, DataTypeKind.Float, DataTypeKind.String, DataTypeKind.DateTime);
                    // Comparisons need both a kind from the allowed list and kinds compatible with
                    // each other, so Integer < String fails the second check.
                    CheckCompatibleTypes(context, errors, lhs, rhs, Range);
                    break;

                case "+":
                    // Unlike comparison, + accepts no DateTime operands.
                    CheckType(context, errors, lhs, DataTypeKind.Integer, DataTypeKind.Float, DataTypeKind.String);
                    CheckType(context, errors, rhs, DataTypeKind.Integer, DataTypeKind.Float, DataTypeKind.String);
                    break;

                case "-":
                case "*":
                case ":":
                case "div":
                case "mod":
                    CheckType(context, errors, lhs, DataTypeKind.Integer, DataTypeKind.Float);
                    CheckType(context, errors, rhs, DataTypeKind.Integer, DataTypeKind.Float);
                    break;
            }
            // Operator-level errors are added before any error from inside the operands.
            lhs.CheckForErrors(context, errors, allowReferences);
            rhs.CheckForErrors(context, errors, allowReferences);
        }

        /// <summary>
        /// Lists the same fourteen operators that GetDataType handles.
        /// </summary>
        private static readonly string[] ALLOWED_OPS = new string[] { "or", "and", "=", "!=", ">", "<", ">=", "<=", "+", "-", "*", ":", "div", "mod" };

        internal override void FixConstants(string sharedModuleName)
        {
            lhs.FixConstants(sharedModuleName);
            rhs.FixConstants(sharedModuleName);
        }
    }
}
