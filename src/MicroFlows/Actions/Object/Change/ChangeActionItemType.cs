/*
 * Set, Add and Remove, matching the first three ChangeListActionOperation members; this enum has
 * no Clear.
 */
using System;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows.Actions.List.ChangeListActions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Change
{
	public enum ChangeActionItemType
	{
		Set,
		Add,
		Remove
	}
}
