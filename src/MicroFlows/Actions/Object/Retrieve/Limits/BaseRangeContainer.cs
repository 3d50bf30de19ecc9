/*
 * Declares a range container with scope variables and an offset flag, plus the range kinds All,
 * First and Custom.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve.Limits
{
	public interface IRangeContainer : IDocumentObject
	{
		IList<Variable> ScopeVariables { get; }
		bool UseOffset { get; }
	}

	public enum RangeTypeEnum
	{
		All,
		First,
		Custom
	}
}
