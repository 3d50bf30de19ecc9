/*
 * Lists the five aggregate functions a list aggregate action can apply.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows.Actions.List.AggregateActions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility.IO;
using Zenranix.Modeler.Utility.Images;
using Zenranix.Modeler.MicroFlows.Actions.List;
using System.Windows.Forms;
using Zenranix.Modeler.Utility.Trees;
using Zenranix.Modeler.Main;

namespace Zenranix.Modeler.MicroFlows.Actions.List.AggregateActions
{
	/// <summary>
	/// The member order here is Sum, Average, Count, while the Oql AggregateFunction enum places
	/// Count before Average. Converting between the two by integer value would therefore turn
	/// Average into Count, so they must be mapped by name.
	/// </summary>
	public enum AggregateFunctionEnum
	{
		Sum,
		Average,
		Count,
		Minimum,
		Maximum
	}

	
}
