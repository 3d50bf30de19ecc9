/*
 * Operations on a list variable, bound to the model enum name "ChangeListActionType" under
 * "Microflows".
 */
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.MicroFlows.Actions.List.ChangeListActions
{
	[ModelEnum("Microflows", "ChangeListActionType")]
	public enum ChangeListActionOperation
	{
		Set,
		Add,
		Remove,
		Clear
	}
}
