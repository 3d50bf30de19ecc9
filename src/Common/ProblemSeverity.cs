/*
 * Severity of a reported problem. Warning comes first, so it is the default value, 0.
 */
namespace Zenranix.Modeler.Common
{
	public enum ProblemSeverity
	{
		Warning,
		Error
	}
}
