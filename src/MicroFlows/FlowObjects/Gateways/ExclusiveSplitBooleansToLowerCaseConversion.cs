/*
 * A one-time project conversion that visits every sequence flow and lowercases an enumeration case
 * value that is exactly "True" or "False". Other values, including other casings such as "TRUE",
 * are left unchanged.
 */
using System.Collections.Generic;
using Zenranix.Modeler.MicroFlows.Flows.Splits;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Projects.Conversions;

// ReSharper disable CheckNamespace
namespace Zenranix.Modeler.MicroFlows.FlowObjects.Gateways
{
	// ReSharper restore CheckNamespace

	class ExclusiveSplitBooleansToLowerCaseConversion : IOneTimeConversion
	{
		public string Name
		{
			get
			{
				return "ExclusiveSplitBooleansToLowerCaseConversion";
			}
		}

		public void Convert(IProject project)
		{
			IEnumerable<SequenceFlow> sequenceFlows = project.GetAllStorageObjects<SequenceFlow>();

			foreach (var sequenceFlow in sequenceFlows)
			{
				// Flows whose case value is not an EnumerationCase, or is null, are skipped.
				var sequenceFlowCase = sequenceFlow.DbCaseValue as EnumerationCase;

				if (sequenceFlowCase != null)
				{
					if (sequenceFlowCase.Value == "True" || sequenceFlowCase.Value == "False")
					{
						sequenceFlowCase.Value = sequenceFlowCase.Value.ToLowerInvariant();
					}
				}
			}
		}
	}

}
