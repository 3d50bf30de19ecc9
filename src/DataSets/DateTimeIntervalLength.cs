/*
 * Enumerates interval lengths from Day to Year, and interval modifiers from Last to Always, for
 * date-time intervals.
 */
namespace Zenranix.Modeler.DataSets
{
    public enum DateTimeIntervalLength
    {
        Day,
        Week,
        Period,
        Month,
        Quarter,
        Year
    }

    public enum DateTimeIntervalModifier
    {
        Last,
        This,
        Next,
        Past,
        Future,
        Always
    }
}
