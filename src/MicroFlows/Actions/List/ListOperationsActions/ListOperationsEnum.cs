/*
 * List operations: Union, Intersect and Subtract combine two lists, Contains and Equals compare,
 * and Filter and Find select items.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.MicroFlows.Actions.List;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Main;
// ReSharper disable PossibleNullReferenceException
// ReSharper disable PossibleNullReferenceException

namespace Zenranix.Modeler.MicroFlows.Actions.List.ListOperationsActions
{
	public enum ListOperationsEnum
	{
		Union,
		Intersect,
		Subtract,
		Contains,
		Equals,
		Filter,
		Find
	}
}
