/*
 * Kinds of data type a value can have, from unset and nothing, through scalars and their ranges,
 * to enumerations, objects and lists; Description attributes give display text where it differs
 * from the member name.
 */
namespace Zenranix.Modeler.Common
{
    using Zenranix.Modeler.Core;
    using System;
    using System.ComponentModel;

    public enum DataTypeKind
    {
        /// <summary>
        /// Unknown is the first member, so it is the enum's default zero value.
        /// </summary>
        [Description("(Not set)")]
        Unknown,
        [Description("Nothing")]
        Void,
        [Description("(empty)")]
        Empty,
        Boolean,
        Binary,
        [Description("Integer/Long")]
        Integer,
        [Description("Integer/Long range")]
        IntegerRange,
        [Description("Float/Currency")]
        Float,
        [Description("Float/Currency range")]
        FloatRange,
        [Description("Date and time")]
        DateTime,
        [Description("Date and time range")]
        DateTimeRange,
        String,
        Enumeration,
        Object,
        List
    }
}
