using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenranix.Modeler.Utility.UIFramework.Specs.GridSpecs
{
    /// <summary>
    /// A time zone as the project settings store it: its code (the zone's id) and the text shown.
    /// </summary>
    public class TimeZoneItem
    {
        public TimeZoneItem(string code, string description)
        {
            Code = code;
            Description = description;
        }

        public string Code { get; private set; }

        public string Description { get; private set; }

        public override string ToString()
        {
            return Description;
        }
    }

    /// <summary>
    /// The time zones of this machine, for choosing a project's time zones. "(none)" has an empty code.
    /// </summary>
    public static class TimeZones
    {
        private static readonly TimeZoneItem none = new TimeZoneItem("", "(none)");
        private static readonly TimeZoneItem utc = new TimeZoneItem("UTC", "(UTC) Coordinated Universal Time");
        private static List<TimeZoneItem> all;

        private static IEnumerable<TimeZoneItem> All
        {
            get
            {
                if (all == null)
                {
                    all = TimeZoneInfo.GetSystemTimeZones()
                        .Where(z => z.Id != "UTC")
                        .OrderBy(z => z.BaseUtcOffset).ThenBy(z => z.Id)
                        .Select(z => new TimeZoneItem(z.Id, Describe(z)))
                        .ToList();
                }
                return all;
            }
        }

        public static IEnumerable<TimeZoneItem> AllWithNone
        {
            get { return new[] { none }.Concat(All).ToList(); }
        }

        public static IEnumerable<TimeZoneItem> AllWithUTC
        {
            get { return new[] { utc }.Concat(All).ToList(); }
        }

        /// <summary>
        /// The time zone with the code; "(none)" for an empty or unknown code.
        /// </summary>
        public static TimeZoneItem Get(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                return none;
            }
            if (code == utc.Code)
            {
                return utc;
            }
            return All.FirstOrDefault(z => z.Code == code) ?? none;
        }

        private static string Describe(TimeZoneInfo zone)
        {
            TimeSpan offset = zone.BaseUtcOffset;
            string sign = offset < TimeSpan.Zero ? "-" : "+";
            return string.Format("(UTC{0}{1:hh\\:mm}) {2}", sign, offset.Duration(), zone.Id);
        }
    }
}
