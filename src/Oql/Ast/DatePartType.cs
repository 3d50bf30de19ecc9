/*
 * Date and time parts used by query expressions, from Year down to Millisecond.
 */
namespace Zenranix.Modeler.Oql.Ast
{
	public enum DatePartType
	{
		Year,
		Quarter,
		Month,
		DayOfYear,
		Day,
		Week,
		Weekday,
		Hour,
		Minute,
		Second,
		Millisecond
	}
}
