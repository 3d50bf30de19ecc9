/*
 * A split exposes its condition type, its case values, a check for one case value, and its
 * outgoing flows.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows.Flows.Splits
{
	public interface ISplit
	{
		DataType ConditionType { get; }

		HashSet<CaseValue> GetCaseValues();

		Result IsValidCaseValue(CaseValue caseValue);

		List<SequenceFlow> GetOutgoingSequenceFlows();
	}
}
