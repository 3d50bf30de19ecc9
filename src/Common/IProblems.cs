/*
 * Collects problems and counts errors. AddError takes a format string with arguments and is marked
 * as a format method.
 */
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
	public interface IProblems
	{
		int ErrorCount { get; }

		[StringFormatMethod( "messageFormat" )]
		IProblem AddError(string messageFormat, params object[] args);
	}
}
