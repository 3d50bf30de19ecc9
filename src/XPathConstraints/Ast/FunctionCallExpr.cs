/*
 * Represents a call to a built-in function by name, with arguments that the tree builder appends
 * through the Arguments list after construction. The result type is decided from the name alone:
 * integer for the length and date-part functions, and Boolean otherwise. CheckForErrors validates
 * each function's argument count and types, and reports names it does not recognise. It then
 * checks every argument whatever the outcome.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.XPathConstraints.Ast
{
    /// <summary>
    /// Represents a function call expression.
    /// </summary>
    public class FunctionCallExpr : Expr
    {
        /// <summary>
        /// Lists the recognised names. GetExprType and CheckForErrors switch on literal names and
        /// do not read this array, so a new function has to be added to those switches as well.
        /// </summary>
        internal static readonly string[] ALLOWED_FUNCTION_NAMES = new string[]
        {
            "true",
            "false",
            "not",
            "contains",
            "starts-with",
            "ends-with",
            "length",
            "string-length",
            "year-from-dateTime",
            "month-from-dateTime",
            "day-from-dateTime",
            "hours-from-dateTime",
            "minutes-from-dateTime",
            "seconds-from-dateTime",
            "quarter-from-dateTime",
            "day-of-year-from-dateTime",
            "week-from-dateTime",
            "weekday-from-dateTime",
            "reversed"
        };

        #region Fields

        private readonly string functionName;
        /// <summary>
        /// The list is exposed mutably through Arguments, and it starts empty.
        /// </summary>
        private readonly List<Expr> arguments;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionCallExpr"/> class.
        /// </summary>
        internal FunctionCallExpr(string functionName)
        {
            this.functionName = functionName;
            this.arguments = new List<Expr>();
        }

        #region Properties

        /// <summary>
        /// Gets the function name as string.
        /// </summary>
        internal string FunctionName
        {
            get { return this.functionName; }
        }

        /// <summary>
        /// Gets the arguments.
        /// </summary>
        internal List<Expr> Arguments
        {
            get { return this.arguments; }
        }

        #endregion

        #region Implementation of Expr

        /// <summary>
        /// Unknown names and 'reversed' also report Boolean. As a result, a misnamed call still
        /// type-checks as Boolean in its parent, and only its own "Unknown function" error appears.
        /// </summary>
        internal override DataType GetExprType(IHasContext context)
        {
            switch (this.functionName)
            {
                case "length":
                case "string-length":
                case "year-from-dateTime":
                case "month-from-dateTime":
                case "day-from-dateTime":
                case "hours-from-dateTime":
                case "minutes-from-dateTime":
                case "seconds-from-dateTime":
                case "quarter-from-dateTime":
                case "day-of-year-from-dateTime":
                case "week-from-dateTime":
                case "weekday-from-dateTime":
                    return DataType.Integer;

                default:
                    return DataType.Boolean;
            }
        }

        internal override void PostProcess(XPathConstraintContext context)
        {
            foreach (Expr arg in this.arguments)
            {
                arg.PostProcess(context);
            }
        }

        internal override void CollectIdentifiers(List<Identifier> identifiers)
        {
            foreach (Expr arg in this.arguments)
            {
                arg.CollectIdentifiers(identifiers);
            }
        }

        internal override void CheckForErrors(IHasContext context, ErrorCollection errors)
        {
            switch (this.functionName)
            {
                case "true":
                case "false":
                    if (this.arguments.Count > 0)
                    {
                        errors.AddError("Function '" + this.functionName + "' takes no arguments.", this.Range);
                    }
                    break;

                case "not":
                    // A wrong argument count adds one error at the whole call's range and skips
                    // the argument type check.
                    if (this.arguments.Count == 1)
                    {
                        Expr.CheckType(context, errors, this.arguments[0], DataTypeKind.Boolean);
                    }
                    else
                    {
                        errors.AddError("Function 'not' takes exactly 1 argument of type Boolean.", this.Range);
                    }
                    break;

                case "contains":
                case "starts-with":
                case "ends-with":
                    if (this.arguments.Count == 2)
                    {
                        // The first argument must be a path node before its String type is
                        // checked. The second must be a literal or a variable whose type is
                        // String. For example, contains(Name, 'abc') passes, and contains(Name,
                        // Other/Name) fails on the second argument.
                        if (!(this.arguments[0] is LocationPath))
                        {
                            errors.AddError("The first argument of function '" + this.functionName + "' should be a path.", this.arguments[0].Range);
                        }
                        else
                        {
                            Expr.CheckType(context, errors, this.arguments[0], DataTypeKind.String);
                        }

                        if ((this.arguments[1] is LiteralExpr || this.arguments[1] is VariableExpr) && this.arguments[1].GetExprType(context).Kind == DataTypeKind.String)
                        {
                            // nothing to do
                        }
                        else
                        {
                            errors.AddError("The second argument of function '" + this.functionName + "' should be a string literal or variable.", this.arguments[1].Range);
                        }
                    }
                    else
                    {
                        errors.AddError("Function '" + this.functionName + "' takes exactly 2 arguments.", this.Range);
                    }
                    break;

                case "length":
                case "string-length":
                    if (this.arguments.Count == 1)
                    {
                        Expr.CheckType(context, errors, this.arguments[0], DataTypeKind.String);
                    }
                    else
                    {
                        errors.AddError("Function '" + this.functionName + "' takes exactly 1 argument of type String.", this.Range);
                    }
                    break;

                case "year-from-dateTime":
                case "month-from-dateTime":
                case "day-from-dateTime":
                case "hours-from-dateTime":
                case "minutes-from-dateTime":
                case "seconds-from-dateTime":
                case "quarter-from-dateTime":
                case "day-of-year-from-dateTime":
                case "week-from-dateTime":
                case "weekday-from-dateTime":
                    if (this.arguments.Count == 1)
                    {
                        Expr.CheckType(context, errors, this.arguments[0], DataTypeKind.DateTime);
                    }
                    else
                    {
                        errors.AddError("Function '" + this.functionName + "' takes exactly 1 argument of type DateTime.", this.Range);
                    }
                    break;

                case "reversed":
                    // Every 'reversed' call that reaches this check is reported, whatever its
                    // arguments are.
                    errors.AddError("Function 'reversed' can only be used in the predicate of an association step.", this.Range);
                    break;

                default:
                    // Names that are absent from every case above land here.
                    errors.AddError("Unknown function '" + this.functionName + "'.", this.Range);
                    break;
            }

            // also check for errors in the arguments
            foreach (Expr arg in this.arguments)
            {
                // Arguments are checked even after an argument-count error, so a faulty argument
                // inside a wrong-arity call is still reported.
                arg.CheckForErrors(context, errors);
            }
        }
    
        internal override void ForEachExpr(Action<Expr> action)
        {
            // Each argument is visited and then fully recursed before the next argument. This
            // differs from BinaryExpr, which visits both operands first.
            this.arguments.ForEach(delegate(Expr argument)
            {
                action.Invoke(argument);
                argument.ForEachExpr(action);
            });
        }

        #endregion
    }
}
