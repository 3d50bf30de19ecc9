/*
 * Flow enums: a conflict between normal and error flows in either direction, and which end of a
 * flow is meant; each has None as its empty value.
 */
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Images;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.MicroFlows.Flows.Splits;
// ReSharper disable PossibleNullReferenceException

namespace Zenranix.Modeler.MicroFlows
{
	public enum FlowConflict
	{
		None,
		ErrorFlowToNormalFlow,
		NormalFlowToErrorFlow
	}

	public enum FlowEndPoint
	{
		None,
		Origin,
		Destination
	}
}
