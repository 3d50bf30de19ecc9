/*
 * Type-checks calls to built-in functions in microflow expressions. The caller appends parsed
 * arguments to the Arguments list after construction. GetDataType then maps the function name, and
 * for some functions the argument count or argument kinds, to a result type. CheckForErrors checks
 * the argument count and the kind at each position for each function, then checks every argument
 * recursively. The remaining traversals (post-processing, identifier collection, constant fixing)
 * forward to each argument in list order.
 */
using System.Collections.Generic;
using Antlr.Runtime;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using System;
using Zenranix.Modeler.Utility.TextEditor;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows.Expressions.Ast
{
	/// <summary>
	/// An expression that represents a function call.
	/// </summary>
	public class FunctionCallExpr : Expr
	{
		/// <summary>
		/// Every name here has a case in both GetDataType and CheckForErrors; a name missing from
		/// those switches gets an Unknown type and an "Unknown function" error, so a new function
		/// needs all three places.
		/// </summary>
		internal static readonly string[] ALLOWED_FUNCTION_NAMES = new[] { 
			"isNew", "not", "max", "min", "abs", "floor", "ceil", "round", "random", "pow", "floatsEqual", "currenciesEqual",
			"toUpperCase", "toLowerCase", "trim", "substring", "contains", "startsWith", "endsWith", "find", "length", "findLast", "isMatch",
			"replaceFirst", "replaceAll", "toString", "getKey", "getCaption",
			"formatFloat", "parseFloat", "parseInteger",
			"dateTime", "formatDateTime", "formatDate", "formatTime", "parseDateTime", 
			"dateTimeUTC", "formatDateTimeUTC", "formatDateUTC", "formatTimeUTC", "parseDateTimeUTC", 
			"millisecondsBetween", "secondsBetween", "minutesBetween", "hoursBetween", "daysBetween", "weeksBetween",
			"addMilliseconds", "addSeconds", "addMinutes", "addHours", "addDays", "addWeeks", "addMonths", "addYears",
			"addDaysUTC", "addWeeksUTC", "addMonthsUTC", "addYearsUTC", 
			"trimToSeconds", "trimToMinutes", "trimToHours", "trimToDays", "trimToMonths", "trimToYears",
			"trimToHoursUTC", "trimToDaysUTC", "trimToMonthsUTC", "trimToYearsUTC" 
		};
		private readonly IToken functionNameToken;
		/// <summary>
		/// Starts empty and is returned as-is by Arguments, so arguments added through that
		/// property are the ones every method reads, in the same order.
		/// </summary>
		private readonly List<Expr> arguments;

		internal FunctionCallExpr(IToken functionNameToken)
		{
			this.functionNameToken = functionNameToken;
			this.arguments = new List<Expr>();
		}

		internal string FunctionName
		{
			get { return functionNameToken.Text; }
		}

		internal List<Expr> Arguments
		{
			get { return arguments; }
		}

		internal override DataType GetDataType(IHasContext context)
		{
			// Matches the exact, case-sensitive name from the token; a name without a case falls
			// through to Unknown.
			switch (FunctionName)
			{
				case "isNew":
				case "not":
				case "floatsEqual":
				case "currenciesEqual":
				case "contains":
				case "startsWith":
				case "endsWith":
				case "isMatch":
					return DataType.Boolean;
				case "floor":
				case "ceil":
				case "find":
				case "findLast":
				case "parseInteger":
				case "length":
					return DataType.Integer;
				case "round":
					// The result type depends only on the count: round with one argument is
					// Integer, and round with two (value and an Integer, per CheckForErrors) is
					// Float.
					if (arguments.Count == 1)
						return DataType.Integer;
					else
						return DataType.Float;
				case "random":
				case "pow":
				case "parseFloat":
				case "millisecondsBetween":
				case "secondsBetween":
				case "minutesBetween":
				case "hoursBetween":
				case "daysBetween":
				case "weeksBetween":
					return DataType.Float;
				case "max":
				case "min":
					// For max(1, 2.5) this yields Float, for max(1, 2) Integer, and for two
					// DateTime arguments DateTime; mixing DateTime with numbers yields Unknown.
					return GetMaximumArgumentType(context);
				case "abs":
					// Any Float argument makes the result Float; otherwise the result is Integer,
					// even for a String argument, which CheckForErrors reports separately.
					if (arguments.Exists(argument => argument.GetDataType(context).Kind == DataTypeKind.Float))
						return DataType.Float;
					else
						return DataType.Integer;
				case "toUpperCase":
				case "toLowerCase":
				case "trim":
				case "substring":
				case "toString":
				case "getKey":
				case "getCaption":
				case "formatFloat":
				case "formatDateTime":
				case "formatDate":
				case "formatTime":
				case "formatDateTimeUTC":
				case "formatDateUTC":
				case "formatTimeUTC":
				case "replaceFirst":
				case "replaceAll":
					return DataType.String;
				case "dateTime":
				case "parseDateTime":
				case "dateTimeUTC":
				case "parseDateTimeUTC":
				case "addMilliseconds":
				case "addSeconds":
				case "addMinutes":
				case "addHours":
				case "addDays":
				case "addWeeks":
				case "addMonths":
				case "addYears":
				case "addDaysUTC":
				case "addWeeksUTC":
				case "addMonthsUTC":
				case "addYearsUTC":
				case "trimToSeconds":
				case "trimToMinutes":
				case "trimToHours":
				case "trimToDays":
				case "trimToMonths":
				case "trimToYears":
				case "trimToHoursUTC":
				case "trimToDaysUTC":
				case "trimToMonthsUTC":
				case "trimToYearsUTC":
					return DataType.DateTime;
				default:
					return DataType.Unknown;
			}
		}

		internal override void PostProcess(MicroFlowExpressionContext context)
		{
			// Arguments are post-processed in list order; this node has nothing of its own to
			// process.
			foreach (Expr expr in arguments)
				expr.PostProcess(context);
		}

		internal override void CollectIdentifiers(IHasContext context, List<Identifier> identifiers)
		{
			foreach (Expr expr in arguments)
				expr.CollectIdentifiers(context, identifiers);
		}

		/// <summary>
		/// Errors accumulate and nothing stops early: a wrong count and wrong argument kinds are
		/// all reported. CheckArgument skips positions past the end, so optional trailing arguments
		/// are type-checked only when present.
		/// </summary>
		internal override void CheckForErrors(IHasContext context, ErrorCollection errors, bool allowReferences)
		{
			switch (FunctionName)
			{
				case "isNew":
					CheckNumArguments(errors, 1);
					if (arguments.Count > 0)
					{
						VariableExpr varExpr = arguments[0] as VariableExpr;
						// Passes only for a plain variable of Object type with no member access; a
						// variable with a member, or any non-variable expression such as a
						// literal, fails.
						if (!(varExpr != null && varExpr.Member == null && CheckType(context, varExpr, DataTypeKind.Object)))
							errors.AddError("The first argument of function '" + FunctionName + "' must be an object variable reference without a member.", arguments[0].Range);
					}
					break;
				case "not":
					CheckNumArguments(errors, 1);
					CheckArgument(context, errors, 0, DataTypeKind.Boolean);
					break;
				case "max":
				case "min":
					// Fewer than two arguments is reported, but the type check below still runs on
					// whatever arguments exist.
					if (arguments.Count < 2)
						errors.AddError("Function '" + FunctionName + "' takes at least two arguments.", Range);
					DataType type = GetMaximumArgumentType(context);
					// An Unknown maximum type covers DateTime mixed with numbers and calls with no
					// numeric or DateTime argument at all. The per-argument check is still needed
					// because GetMaximumArgumentType ignores other kinds: (String, Integer) gives
					// Integer there.
					if (type.Kind == DataTypeKind.Unknown || !arguments.TrueForAll(argument => CheckType(context, argument, DataTypeKind.Integer, DataTypeKind.Float, DataTypeKind.DateTime)))
						errors.AddError("All arguments of function '" + FunctionName + "' must be either of type DateTime, or of type Integer or Float.", Range);
					break;
				case "abs":
					CheckNumArguments(errors, 1);
					CheckArgument(context, errors, 0, DataTypeKind.Integer, DataTypeKind.Float);
					break;
				case "floor":
				case "ceil":
					CheckNumArguments(errors, 1);
					CheckArgument(context, errors, 0, DataTypeKind.Float);
					break;
				case "round":
					CheckNumArguments(errors, 1, 2);
					CheckArgument(context, errors, 0, DataTypeKind.Float);
					CheckArgument(context, errors, 1, DataTypeKind.Integer);
					break;
				case "random":
					CheckNumArguments(errors, 0);
					break;
				case "pow":
					CheckNumArguments(errors, 2);
					CheckArgument(context, errors, 0, DataTypeKind.Integer, DataTypeKind.Float);
					CheckArgument(context, errors, 1, DataTypeKind.Integer, DataTypeKind.Float);
					break;
				case "floatsEqual":
				case "currenciesEqual":
					CheckNumArguments(errors, 3);
					CheckArgument(context, errors, 0, DataTypeKind.Integer, DataTypeKind.Float);
					CheckArgument(context, errors, 1, DataTypeKind.Integer, DataTypeKind.Float);
					CheckArgument(context, errors, 2, DataTypeKind.Integer);
					break;
				case "toUpperCase":
				case "toLowerCase":
				case "trim":
					CheckNumArguments(errors, 1);
					CheckArgument(context, errors, 0, DataTypeKind.String);
					break;
				case "substring":
					CheckNumArguments(errors, 2, 3);
					CheckArgument(context, errors, 0, DataTypeKind.String);
					CheckArgument(context, errors, 1, DataTypeKind.Integer);
					CheckArgument(context, errors, 2, DataTypeKind.Integer);
					break;
				case "contains":
				case "startsWith":
				case "endsWith":
					CheckNumArguments(errors, 2);
					CheckArgument(context, errors, 0, DataTypeKind.String);
					CheckArgument(context, errors, 1, DataTypeKind.String);
					break;
				case "find":
				case "findLast":
					CheckNumArguments(errors, 2, 3);
					CheckArgument(context, errors, 0, DataTypeKind.String);
					CheckArgument(context, errors, 1, DataTypeKind.String);
					CheckArgument(context, errors, 2, DataTypeKind.Integer);
					break;
				case "toString":
					CheckNumArguments(errors, 1);
					CheckArgument(context, errors, 0, DataTypeKind.Integer, DataTypeKind.Float, DataTypeKind.DateTime, DataTypeKind.Enumeration);
					break;
				case "getKey":
				case "getCaption":
					CheckNumArguments(errors, 1);
					CheckArgument(context, errors, 0, DataTypeKind.Enumeration);
					break;
				case "formatFloat":
					CheckNumArguments(errors, 2);
					CheckArgument(context, errors, 0, DataTypeKind.Float);
					CheckArgument(context, errors, 1, DataTypeKind.String);
					break;
				case "parseFloat":
					// With exactly two arguments the second may be String or Float. With three,
					// the second must be String and the third Float. A missing position is skipped
					// by CheckArgument.
					if (arguments.Count < 1 || arguments.Count > 3)
						errors.AddError("Function 'parseFloat' takes between one and three arguments.", Range);
					CheckArgument(context, errors, 0, DataTypeKind.String);
					if (arguments.Count == 2)
						CheckArgument(context, errors, 1, DataTypeKind.String, DataTypeKind.Float);
					else
						CheckArgument(context, errors, 1, DataTypeKind.String);
					CheckArgument(context, errors, 2, DataTypeKind.Float);
					break;
				case "parseInteger":
					CheckNumArguments(errors, 1, 2);
					CheckArgument(context, errors, 0, DataTypeKind.String);
					CheckArgument(context, errors, 1, DataTypeKind.Integer);
					break;
				case "dateTime":
				case "dateTimeUTC":
					CheckDateTimeFunction(errors, context);
					break;
				case "formatDateTime":
				case "formatDateTimeUTC":
					// Counts are handled explicitly here rather than through CheckNumArguments, so
					// no argument types are checked for a call with zero or three or more
					// arguments.
					if (arguments.Count == 1)
						CheckArgument(context, errors, 0, DataTypeKind.DateTime);
					else if (arguments.Count == 2)
					{
						CheckArgument(context, errors, 0, DataTypeKind.DateTime);
						CheckArgument(context, errors, 1, DataTypeKind.String);
					}
					else
						errors.AddError(string.Format("Function '{0}' takes either one or two arguments.", FunctionName), Range);
					break;
				case "formatTime":
				case "formatDate":
				case "formatTimeUTC":
				case "formatDateUTC":
					CheckNumArguments(errors, 1);
					CheckArgument(context, errors, 0, DataTypeKind.DateTime);
					break;
				case "parseDateTime":
				case "parseDateTimeUTC":
					CheckNumArguments(errors, 2, 3);
					CheckArgument(context, errors, 0, DataTypeKind.String);
					CheckArgument(context, errors, 1, DataTypeKind.String);
					CheckArgument(context, errors, 2, DataTypeKind.DateTime);
					break;
				case "millisecondsBetween":
				case "secondsBetween":
				case "minutesBetween":
				case "hoursBetween":
				case "daysBetween":
				case "weeksBetween":
					CheckNumArguments(errors, 2);
					CheckArgument(context, errors, 0, DataTypeKind.DateTime);
					CheckArgument(context, errors, 1, DataTypeKind.DateTime);
					break;
				case "addMilliseconds":
				case "addSeconds":
				case "addMinutes":
				case "addHours":
				case "addDays":
				case "addWeeks":
				case "addMonths":
				case "addYears":
				case "addDaysUTC":
				case "addWeeksUTC":
				case "addMonthsUTC":
				case "addYearsUTC":
					CheckNumArguments(errors, 2);
					CheckArgument(context, errors, 0, DataTypeKind.DateTime);
					CheckArgument(context, errors, 1, DataTypeKind.Integer);
					break;
				case "trimToSeconds":
				case "trimToMinutes":
				case "trimToHours":
				case "trimToDays":
				case "trimToMonths":
				case "trimToYears":
				case "trimToHoursUTC":
				case "trimToDaysUTC":
				case "trimToMonthsUTC":
				case "trimToYearsUTC":
					CheckNumArguments(errors, 1);
					CheckArgument(context, errors, 0, DataTypeKind.DateTime);
					break;
				case "length":
					CheckNumArguments(errors, 1);
					CheckArgument(context, errors, 0, DataTypeKind.String);
					break;
				case "replaceFirst":
				case "replaceAll":
					CheckNumArguments(errors, 3);
					CheckArgument(context, errors, 0, DataTypeKind.String);
					CheckArgument(context, errors, 1, DataTypeKind.String);
					CheckArgument(context, errors, 2, DataTypeKind.String);
					break;
				case "isMatch":
					CheckNumArguments(errors, 2);
					CheckArgument(context, errors, 0, DataTypeKind.String);
					CheckArgument(context, errors, 1, DataTypeKind.String);
					break;
				default:
					errors.AddError(string.Format("Unknown function '{0}'.", FunctionName), Range);
					break;
			}

			// Argument subtrees are checked after the call's own checks, so the errors of this
			// call come before those found inside its arguments; this also runs for unknown
			// function names.
			foreach (Expr expr in arguments)
				expr.CheckForErrors(context, errors, allowReferences);
		}

		/// <summary>
		/// Builds the DateTime only when the count is between one and seven and every argument is a
		/// literal Integer, which typeError tracks; otherwise only the count and literal errors are
		/// reported.
		/// </summary>
		private void CheckDateTimeFunction(ErrorCollection errors, IHasContext context)
		{
			bool typeError = false;
			if (arguments.Count < 1 || arguments.Count > 7)
			{
				errors.AddError(string.Format("Function '{0}' takes between one and seven arguments.", FunctionName), Range);
				typeError = true;
			}

			// Only the first seven positions are checked; an eighth or later argument is not
			// inspected, but the count error above has already set typeError, so no conversion
			// happens.
			for (int i = 0; i < 7; i++)
			{
				if (arguments.Count > i)
				{
					Expr argument = arguments[i];
					// A computed Integer such as a variable or a function call fails here even
					// when its type is right; only a LiteralExpr whose value has Integer type
					// passes.
					if (!(argument is LiteralExpr && argument.GetDataType(context).Kind == DataTypeKind.Integer))
					{
						errors.AddError(string.Format("The {0} argument of function '{1}' must be a literal Integer.", ToOrdinal(i + 1), FunctionName), argument.Range);
						typeError = true;
					}
				}
			}

			if (!typeError)
			{
				try
				{
				int year = Convert.ToInt32(((LiteralExpr)arguments[0]).Value);
				// Missing parts take defaults: month and day become 1, and the time parts 0. For
				// example, dateTime(2020, 3) builds 2020-03-01 00:00:00.000.
				int month = (arguments.Count > 1) ? Convert.ToInt32(((LiteralExpr)arguments[1]).Value) : 1;
				int day = (arguments.Count > 2) ? Convert.ToInt32(((LiteralExpr)arguments[2]).Value) : 1;
				int hour = (arguments.Count > 3) ? Convert.ToInt32(((LiteralExpr)arguments[3]).Value) : 0;
				int minute = (arguments.Count > 4) ? Convert.ToInt32(((LiteralExpr)arguments[4]).Value) : 0;
				int second = (arguments.Count > 5) ? Convert.ToInt32(((LiteralExpr)arguments[5]).Value) : 0;
				int millisecond = (arguments.Count > 6) ? Convert.ToInt32(((LiteralExpr)arguments[6]).Value) : 0;

					// Out-of-range parts such as month 13 or 30 February make the DateTime
					// constructor throw ArgumentException, caught below; an Integer literal beyond
					// the int range makes Convert.ToInt32 throw OverflowException, also caught below.
					DateTime dateTime = new DateTime(year, month, day, hour, minute, second, millisecond);
					// A value that the DateTime constructor accepts can still be rejected here;
					// dateTime(1799, 12, 31) is a valid DateTime but gets this error.
					if (dateTime.Year < 1800)
						errors.AddError("Dates before the year 1800 are not allowed.", Range);

				}
				catch (ArgumentException)
				{
					errors.AddError(string.Format("The arguments to the function '{0}' result in an invalid DateTime value.", FunctionName), Range);
				}
				catch (OverflowException)
				{
					errors.AddError(string.Format("The arguments to the function '{0}' result in an invalid DateTime value.", FunctionName), Range);
				}
			}
		}

		/// <summary>
		/// Records which of Integer, Float and DateTime occur and ignores other kinds. Traces:
		/// (Integer, Float) gives Float, (Integer, Integer) gives Integer, (DateTime, DateTime)
		/// gives DateTime, and (DateTime, Float) gives Unknown; no arguments at all also gives
		/// Unknown.
		/// </summary>
		private DataType GetMaximumArgumentType(IHasContext context)
		{
			bool containsInteger = false, containsFloat = false, containsDateTime = false;
			foreach (Expr argument in arguments)
			{
				switch (argument.GetDataType(context).Kind)
				{
					case DataTypeKind.Integer:
						containsInteger = true;
						break;
					case DataTypeKind.Float:
						containsFloat = true;
						break;
					case DataTypeKind.DateTime:
						containsDateTime = true;
						break;
				}
			}

			if (containsDateTime && !containsInteger && !containsFloat)
				return DataType.DateTime;
			else if (containsFloat && !containsDateTime)
				return DataType.Float;
			else if (containsInteger && !containsDateTime)
				return DataType.Integer;
			else
				return DataType.Unknown;
		}

		private void CheckNumArguments(ErrorCollection errors, int numArguments)
		{
			// Reported against the whole call's Range, not against a single argument.
			if (arguments.Count != numArguments)
				errors.AddError(string.Format("Function '{0}' takes exactly {1} arguments.", FunctionName, numArguments), Range);
		}

		private void CheckNumArguments(ErrorCollection errors, int numArguments, int altNumArguments)
		{
			if (arguments.Count != numArguments && arguments.Count != altNumArguments)
				errors.AddError(string.Format("Function '{0}' takes either {1} or {2} arguments.", FunctionName, numArguments, altNumArguments), Range);
		}

		/// <summary>
		/// Positions past the end are skipped, so a missing argument is reported only by the count
		/// checks. The error names every accepted kind joined with " or ", for example "The second
		/// argument of function 'pow' must be of type Integer or Float.", and is placed on that
		/// argument's range.
		/// </summary>
		private void CheckArgument(IHasContext context, ErrorCollection errors, int argumentIndex, params DataTypeKind[] expectedTypes)
		{
			if (argumentIndex >= arguments.Count)
				return;
			if (!CheckType(context, arguments[argumentIndex], expectedTypes))
				errors.AddError(string.Format("The {0} argument of function '{1}' must be of type {2}.", ToOrdinal(argumentIndex + 1), FunctionName, string.Join(" or ", expectedTypes)), arguments[argumentIndex].Range);
		}

		private string ToOrdinal(int number)
		{
			// Numbers 1 to 10 get word forms; any other number gets the digits plus "th", so 11
			// gives "11th".
			switch (number)
			{
				case 1:
					return "first";
				case 2:
					return "second";
				case 3:
					return "third";
				case 4:
					return "fourth";
				case 5:
					return "fifth";
				case 6:
					return "sixth";
				case 7:
					return "seventh";
				case 8:
					return "eigth";
				case 9:
					return "nineth";
				case 10:
					return "tenth";
				default:
					return number + "th";
			}
		}

		internal override void FixConstants(string sharedModuleName)
		{
			// Forwards to every argument; a call has no constant of its own to fix.
			arguments.ForEach(a => a.FixConstants(sharedModuleName));
		}
	}
}
