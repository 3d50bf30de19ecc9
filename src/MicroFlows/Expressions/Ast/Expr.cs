/*
 * Declares the base node of parsed microflow expressions and one node kind for constant
 * references. Each node reports its data type in a context, resolves names in PostProcess,
 * collects identifiers and adds errors with its source range. The static helpers compare node
 * types against expected kinds or types, letting unknown types pass so that one unresolved name
 * does not cause further type errors. ConstantExpr resolves the constant in PostProcess, so that
 * step must run before the type is asked for or identifiers are collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Antlr.Runtime;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Constants;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.MicroFlows.Expressions.Ast
{
    public abstract class Expr
    {
        private TextRange range;

        internal TextRange Range
        {
            get { return range; }
            set { range = value; }
        }

        internal abstract DataType GetDataType(IHasContext context);

        internal abstract void PostProcess(MicroFlowExpressionContext context);

        internal abstract void CollectIdentifiers(IHasContext context, List<Identifier> identifiers);

        internal abstract void CheckForErrors(IHasContext context, ErrorCollection errors, bool allowReferences);

        internal static void CheckType(IHasContext context, ErrorCollection errors, Expr expr, params DataTypeKind[] expectedTypes)
        {
            if (!CheckType(context, expr, expectedTypes))
            {
                errors.AddError(String.Format("Expression must be of type {0}.",
                                               String.Join(" or ", expectedTypes)), expr.Range);
            }
        }

        /// <summary>
        /// An unknown type always passes. An empty type passes unless exactly Boolean is expected;
        /// for example, empty against Integer or Decimal passes, while empty against Boolean alone
        /// is decided by its kind.
        /// </summary>
        internal static bool CheckType(IHasContext context, Expr expr, params DataTypeKind[] expectedTypes)
        {
            var exprType = expr.GetDataType(context);
            if (exprType.IsUnknown)
            {
                return true;
            }

            if (exprType.IsEmpty && (expectedTypes.Length != 1 || expectedTypes[0] != DataTypeKind.Boolean))
            {
                return true;
            }

            return expectedTypes.Any(type => exprType.Kind == type);
        }

        internal static void CheckType(IHasContext context, ErrorCollection errors, Expr expr, DataType expectedType)
        {
            if (!CheckType(context, expr, expectedType))
            {
                errors.AddError(String.Format("Expression must be of type {0}.", expectedType), expr.Range);
            }
        }

        internal static bool CheckType(IHasContext context, Expr expr, DataType expectedType)
        {
            return expr.GetDataType(context).CanBeUsedAs(expectedType);
        }

        internal static void CheckCompatibleTypes(IHasContext context, ErrorCollection errors, Expr expr1, Expr expr2, TextRange range)
        {
            if (!CheckCompatibleTypes(context, expr1, expr2))
            {
                errors.AddError(String.Format("Incompatible expression types: {0}, {1}.",
                                               expr1.GetDataType(context),
                                               expr2.GetDataType(context)), range);
            }
        }

        internal static bool CheckCompatibleTypes(IHasContext context, Expr expr1, Expr expr2)
        {
            return CheckCompatibleTypes(expr1.GetDataType(context), expr2.GetDataType(context));
        }

        /// <summary>
        /// Compatibility holds in either direction, so the order of the two types does not matter.
        /// </summary>
        internal static bool CheckCompatibleTypes(DataType type1, DataType type2)
        {
            return type1.CanBeUsedAs(type2) || type2.CanBeUsedAs(type1);
        }

        internal abstract void FixConstants(string sharedModuleName);
    }

    public class ConstantExpr : Expr
    {
        private readonly IToken constantToken;

        private ConstantIdentifier constantId;

        internal ConstantExpr(IToken constantToken)
        {
            this.constantToken = constantToken;
        }

        /// <summary>
        /// Resolves the constant in the given context and falls back to Unknown when it is not
        /// found.
        /// </summary>
        internal override DataType GetDataType(IHasContext context)
        {
            var constant = constantId.ApplyResolve(context);
            if (constant != null)
            {
                return constant.DataType;
            }
            return DataType.Unknown;
        }

        /// <summary>
        /// A reference is valid only if it contains a dot, meaning it names a module.
        /// </summary>
        private bool ConstantIsValid
        {
            get { return constantToken.Text.Contains("."); }
        }

        internal override void PostProcess(MicroFlowExpressionContext context)
        {
            constantId = null;
            if (ConstantIsValid)
            {
                var constantName = constantToken.Text.Substring(1).Split('.');
                var moduleName = constantName[0];
                var constantName2 = constantName[1];
                constantId = new ConstantIdentifier(new ModuleIdentifier(moduleName), constantName2);
                constantId.Changed += () => constantToken.Text = "@" + constantId;
            }
        }
        
        internal override void CollectIdentifiers(IHasContext context, List<Identifier> identifiers)
        {
            if (constantId != null)
            {
                identifiers.Add(constantId);
            }
        }

        /// <summary>
        /// A reference without a module gets the format error and stops there; a valid one that
        /// does not resolve is reported as unknown.
        /// </summary>
        internal override void CheckForErrors(IHasContext context, ErrorCollection errors, bool allowReferences)
        {
            if (!ConstantIsValid)
            {
                errors.AddError("Invalid constant. Constants are of the following format: @ModuleName.ConstantName", Range);
                return;
            }

            if (GetDataType(context).IsUnknown) {
                errors.AddError("Unknown constant '" + constantToken.Text.Substring(1) + "'.", Range);
            }
        }

        internal override void FixConstants(string sharedModuleName)
        {
            if (!ConstantIsValid)
            {
                constantToken.Text = "@" + sharedModuleName + "." + constantToken.Text.Substring(1);
            }
        }
    }
}
