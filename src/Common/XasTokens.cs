/*
 * Recognises and type-checks bracketed token expressions: a single token, or a date-time token
 * plus or minus a length token, optionally with an integer multiplier. ParseTokenExpression splits
 * the text on whitespace, classifies each operand with CheckTokenType, combines the two operand
 * types with GetResultingTokenType and maps the result to a DataType. The begin/end-of-period
 * names are generated once in the static constructor and matched by CheckTokenType after it strips
 * the brackets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
    public static class XasTokens
    {
        public const string CURRENT_DATE_TIME = "[%CurrentDateTime%]";

        /// <summary>
        /// Names are stored without the '[%' and '%]' brackets.
        /// </summary>
        private static readonly List<string> BEGIN_END_TOKENS = new List<string>();

        static XasTokens()
        {
            IList<String> beginEnd = new List<String> { "Begin", "End" };
            IList<String> timeSpans = new List<String> { "Minute", "Hour", "Day", "Week", "Month", "Year" };
            foreach (String be in beginEnd)
            {
                foreach (String ts in timeSpans)
                {
                    // Two prefixes times six spans, each with and without a 'UTC' suffix, give 24
                    // names such as 'BeginOfCurrentDayUTC'.
                    String name = be + "OfCurrent" + ts;
                    BEGIN_END_TOKENS.Add(name);
                    BEGIN_END_TOKENS.Add(name + "UTC");
                }
            }
        }

        public static List<string> GetBeginEndTokens()
        {
            // Returns the shared list itself, so any change a caller makes to it is seen by
            // CheckTokenType.
            return BEGIN_END_TOKENS;
        }

        public enum XasTokenType
        {
            Unknown,
            DateTime,
            TimeSpan,
            CurrentUser,
            CurrentObject,
            UserRole
        }

        public static bool IsTokenExpression(string text)
        {
            // Checks only the outer brackets, so a whole expression such as '[%CurrentDateTime%] +
            // [%DayLength%]' also passes.
            return text.StartsWith("[%") && text.EndsWith("%]");
        }

        public static bool ParseTokenExpression(IHasContext context, string text, out string reason, out DataType dataType)
        {
            reason = "";
            dataType = DataType.Unknown;

            XasTokenType type1, type2, resultingType;

            // A null separator splits on whitespace; the accepted forms are one token, 'token op
            // token', and 'token op integer * token'.
            string[] splitted = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            switch (splitted.Length)
            {
                case 1:
                    if (!CheckTokenType(splitted[0], out resultingType, ref reason)) return false;
                    break;
                case 3:
                    // Operand types are checked before the operator, so a bad token is reported
                    // ahead of a bad operator.
                    if (!CheckTokenType(splitted[0], out type1, ref reason)) return false;
                    if (!CheckTokenType(splitted[2], out type2, ref reason)) return false;
                    resultingType = GetResultingTokenType(type1, type2);
                    if (resultingType == XasTokenType.Unknown)
                    {
                        reason = "Invalid token types in token expression.";
                        return false;
                    }
                    if (!((splitted[1] == "+") || (splitted[1] == "-")))
                    {
                        reason = "Invalid operator in token expression.";
                        return false;
                    }
                    break;
                // For example, '[%CurrentDateTime%] - 2 * [%WeekLength%]' splits into five parts:
                // DateTime and TimeSpan combine to DateTime, 2 parses, and the operators are '-'
                // and '*'.
                case 5:
                    if (!CheckTokenType(splitted[0], out type1, ref reason)) return false;
                    if (!CheckTokenType(splitted[4], out type2, ref reason)) return false;
                    resultingType = GetResultingTokenType(type1, type2);
                    if (resultingType == XasTokenType.Unknown)
                    {
                        reason = "Invalid token types in token expression.";
                        return false;
                    }
                    int dummy;
                    // Only the multiplier's form is checked; its value is not used here.
                    if (!int.TryParse(splitted[2], out dummy))
                    {
                        reason = "Multiplier in token expression must be an Integer.";
                        return false;
                    }
                    if ((((splitted[1] != "+") && (splitted[1] != "-")) || (splitted[3] != "*")))
                    {
                        reason = "Invalid operator in token expression.";
                        return false;
                    }
                    break;
                default:
                    reason = "Invalid token expression.";
                    return false;

            }
            // A lone TimeSpan token passes CheckTokenType but fails here. CurrentObject succeeds
            // with an Unknown data type.
            switch (resultingType)
            {
                case XasTokenType.CurrentUser:
                    dataType = DataType.Object(SystemModule.UserId, context);
                    break;
                case XasTokenType.UserRole:
                    dataType = DataType.Object(SystemModule.UserRoleId, context);
                    break;
                case XasTokenType.DateTime:
                    dataType = DataType.DateTime;
                    break;
                case XasTokenType.CurrentObject:
                    dataType = DataType.Unknown;
                    break;
                default:
                    dataType = DataType.Unknown;
                    reason = "Invalid token type.";
                    return false;
            }
            return true;
        }

        public static bool CheckTokenType(string token, out XasTokenType tokenType, ref string reason)
        {
            tokenType = XasTokenType.Unknown;
            switch (token)
            {
                case "[%CurrentObject%]":
                    tokenType = XasTokenType.CurrentObject;
                    break;
                case "[%CurrentUser%]":
                    tokenType = XasTokenType.CurrentUser;
                    break;
                case "[%SecondLength%]":
                case "[%MinuteLength%]":
                case "[%HourLength%]":
                case "[%DayLength%]":
                case "[%WeekLength%]":
                case "[%MonthLength%]":
                case "[%YearLength%]":
                    tokenType = XasTokenType.TimeSpan;
                    break;
                case CURRENT_DATE_TIME:
                    tokenType = XasTokenType.DateTime;
                    break;
                default:
                    // Strips two characters from each end and looks the rest up among the
                    // begin/end names; the length check keeps Substring from getting a negative
                    // length.
                    if (token.Length > 4 && GetBeginEndTokens().Contains(token.Substring(2, token.Length - 4)))
                    {
                        tokenType = XasTokenType.DateTime;
                    }
                    break;
            }
            // Any token that starts with the user-role prefix becomes UserRole, whatever the
            // switch found.
            if (token.StartsWith("[%UserRole_"))
                tokenType = XasTokenType.UserRole;

            // The reason is written only on failure, so a caller's earlier text survives a
            // successful check.
            if (tokenType == XasTokenType.Unknown)
                reason = "Unknown token '" + token + "'.";

            return (tokenType != XasTokenType.Unknown);
        }


        private static XasTokenType GetResultingTokenType(XasTokenType type1, XasTokenType type2)
        {
            // Only a date-time followed by a time span combines; the reverse order gives Unknown.
            if ((type1 == XasTokenType.DateTime) && (type2 == XasTokenType.TimeSpan)) return XasTokenType.DateTime;
            return XasTokenType.Unknown;
        }

        public static Result<string> GetUserRoleName(string token)
        {
            if (token.StartsWith("[%UserRole_"))
            {
                // 11 is the length of '[%UserRole_', and 13 adds the closing '%]'. For example,
                // '[%UserRole_Admin%]' (18 characters) yields 'Admin', so the token must also end
                // with '%]'.
                return Result.Success(token.Substring(11, (token.Length - 13)));
            }
            return Result.Failure<string>("Token is not a user role token.");
        }
    }
}
