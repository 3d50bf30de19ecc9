/*
 * Helpers for checking microflows as used from other places. GetReachableMicroflows maps call
 * sites to the microflows they run. CheckSideEffectFree walks such a map and reports any side
 * effects against the call sites. CheckSignature compares a microflow's parameters and return type
 * with what a caller expects, returning the first mismatch as a failed Result.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows.Actions;
using Zenranix.Modeler.MicroFlows.Actions.Calls.MicroflowCallActions;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;


namespace Zenranix.Modeler.MicroFlows
{
	public static class MicroflowUtil
	{
		/// <summary>
		/// The map holds source mapped to the microflow itself, plus each ActionActivity whose
		/// MicroFlowCallAction has a non-null target. Only direct calls are collected, not calls
		/// made inside the called microflows.
		/// </summary>
		public static IDictionary<IDocumentObject, IMicroflowBase> GetReachableMicroflows(this IMicroflowBase microflow, IDocumentObject source)
		{
			var dico = new Dictionary<IDocumentObject, IMicroflowBase>
			{
				{ source, microflow }
			};
			foreach (var action in microflow.GetAll<ActionActivity>())
			{
				var microflowAction = action.Action;
				var microflowCallAction = microflowAction as MicroFlowCallAction;
				if (microflowCallAction != null && microflowCallAction.MicroFlowCall.Microflow != null)
				{
					var called = microflowCallAction.MicroFlowCall.Microflow;
					dico.Add(action, called);
				}
			}
			return dico;
		}

		/// <summary>
		/// For each entry, a target that is not a MicroflowBase gives one error. Otherwise every
		/// action with HasSideEffect == true gives its own error. Errors are placed at the entry's
		/// call site, not at the offending action, so the root entry reports at rootSource.
		/// </summary>
		public static void CheckSideEffectFree(IDocumentObject rootSource, IDictionary<IDocumentObject, IMicroflowBase> microflowsCalls, Problems problems, string why)
		{
			// The dictionary indexer throws KeyNotFoundException if rootSource is not a key; maps
			// from GetReachableMicroflows always contain their source.
			var rootMicroflow = microflowsCalls[rootSource];
			var rootDescription = rootMicroflow.TypeAndName(true, true);
			foreach (var edge in microflowsCalls)
			{
				var source = edge.Key;
				var called = edge.Value;
				var calledMicroflow = called as MicroflowBase;
				if (calledMicroflow == null)
				{
					problems.AddError("An microflow with side effects is not allowed in {0} (or a subflow thereof), because {1}."
						.F(rootDescription, why)).At(source);
					continue;
				}
				foreach (var action in calledMicroflow.GetAll<ActionActivity>())
				{
					var microflowAction = action.Action;
					if (microflowAction != null)
					{
						if (microflowAction.HasSideEffect == true)
						{
							problems.AddError("An action with side effects is not allowed in {0} (or a subflow thereof), because {1}."
								.F(rootDescription, why)).At(source);
						}
					}
				}
			}

		}

		/// <summary>
		/// Callers may pass at most one parameter type. For example, if one type T is expected and
		/// the microflow declares none, the result is "Microflow should have one parameter of type
		/// T." The return type is checked only when the expected type is known.
		/// </summary>
		public static Result CheckSignature(this IMicroflow microflow, List<Common.DataType> actualParameterTypes, Common.DataType actualReturnType)
		{
			Validate.Argument(actualParameterTypes.Count < 2, "actualParameterTypes should contain at most one element");
			var parameters = microflow.GetParameters().ToList();
			if (parameters.Count != actualParameterTypes.Count)
			{
				var parameterDescription = actualParameterTypes.Count == 0 ? "not have parameters" : "have one parameter of type "+actualParameterTypes[0];
				return Result.Failure("Microflow should {0}.", parameterDescription);
			}
			if (parameters.Count == 1)
			{
				var actualParamType = actualParameterTypes[0];
				// The expected argument type must be usable as the declared parameter type, not
				// necessarily equal to it.
				if (!actualParamType.CanBeUsedAs(parameters[0].Type))
				{
					return Result.Failure("Microflow parameter '{0}' should be of type {1}.", parameters[0].Name, actualParameterTypes[0]);
				}
			}
			if (actualReturnType.IsKnown)
			{
				// Here the direction is reversed: the microflow's declared return type must be
				// usable as the type the caller expects.
				if (!microflow.ReturnType.CanBeUsedAs(actualReturnType))
				{
					return Result.Failure("Microflow return type should be {0}.", actualReturnType);
				}
			}
			return Result.Success();

		}
	}
}
