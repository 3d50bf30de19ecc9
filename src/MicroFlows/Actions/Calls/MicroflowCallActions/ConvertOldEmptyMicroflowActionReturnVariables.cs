/*
 * One-time conversion, identified by Name, that walks each MicroFlowCallAction returned by
 * GetAllStorageObjects and turns off UseReturnVariable where the called microflow returns a value
 * but no variable name was set; other actions are left unchanged.
 */
using Zenranix.Modeler.Core;
using Zenranix.Modeler.MicroFlows.Actions.Calls.MicroflowCallActions;
using Zenranix.Modeler.Projects.Conversions;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.MicroFlows.Actions.Calls.MicroflowCallActions
{
		internal class ConvertOldEmptyMicroflowActionReturnVariables : IOneTimeConversion
		{
				public string Name
				{
						get { return "ConvertOldEmptyMicroflowActionReturnVariables"; }
				}

				public void Convert(IProject project)
				{
						foreach (MicroFlowCallAction microFlowCallAction in ((IStorageObject) project).GetAllStorageObjects<MicroFlowCallAction>())
						{
								if (microFlowCallAction.GetSubmicroflowReturnType().IsValue
										&& string.IsNullOrEmpty(microFlowCallAction.VariableName))
								{
										microFlowCallAction.UseReturnVariable = false;
								}
						}
				}
		}
}
