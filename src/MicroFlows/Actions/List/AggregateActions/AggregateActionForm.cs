/*
 * Builds the edit dialog for an aggregate action. The input group offers only list variables from
 * the container's scope, the action group offers function and attribute combo boxes, and the
 * output group edits the result variable name. Choosing another input variable clears the
 * attribute, and changing the function or attribute proposes a new output name. OnOKPressed
 * validates the choices before the dialog may close and drops the attribute for Count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Attr = Zenranix.Modeler.DomainModels.Attr;

namespace Zenranix.Modeler.MicroFlows.Actions.List.AggregateActions
{
	public class AggregateActionForm : MicroflowActionForm<AggregateAction> {
		private readonly InputVariableFormPart inputVariablePart;
		private readonly OutputVariableFormPart outputVariableFormPart;
		private readonly List<Variable> scopeVariables;

		public AggregateActionForm(AggregateAction action)
			: base(action) {
			// The scope list is captured once at construction; both the input choices and the
			// attribute lookup use this snapshot.
			scopeVariables = action.Container.ScopeVariables;
			var variables = scopeVariables.Where(v => v.DataType.Kind == DataTypeKind.List).ToList();
			inputVariablePart = new InputVariableFormPart(
				scopeVariables, variables,
				PointerUtil.New(() => action.InputVariableName, v => { action.AttributeId = null; action.InputVariableName = v; }));
			outputVariableFormPart = new OutputVariableFormPart(action.GetMicroflow(), PointerUtil.New(()=>action.VariableName, v=>action.VariableName=v));
		}

		protected override void CollectInputControls(IGroup inputGroup) {
			inputVariablePart.CollectControls(inputGroup, "Variable");
		}

		protected override void CollectActionControls(IGroup form) {
			var actionSpec = form.AddGroupBox("Action");
			actionSpec.AddComboBoxEnum<AggregateFunctionEnum>("Function").Get(()=>Element.AggregateFunction).Set(v=> { Element.AggregateFunction = v; UpdateVariableName(); });

			var inputVariable = scopeVariables.FirstOrDefault(v => v.Name == Element.InputVariableName);

			// The attribute choices are computed once, from the input variable selected when the
			// controls are collected.
			var items = GetValidAttributes(inputVariable);
			actionSpec.AddComboBox("Attribute", items, i=>i.Name)
				.Get(()=>Element.AttributeId).Set(v=> { Element.AttributeId = v; UpdateVariableName(); })
				.Editable(IsAttributeComboBoxEnabled());
		}

		protected override void CollectOutputControls(IGroup outputGroup) {
			outputVariableFormPart.CollectControls(outputGroup);
		}

		private void UpdateVariableName() {
			var attributeName = IsAttributeComboBoxEnabled() && Element.AttributeId != null ? Element.AttributeId.Name : "";
			// Example: Sum with attribute Price proposes "SumPrice", while Count proposes "Count"
			// because the attribute name is left out.
			var variableName = string.Format("{0}{1}", Element.AggregateFunction, attributeName);
			outputVariableFormPart.UpdateName(variableName);
		}

		public override bool OnOKPressed() {
			if (Element.InputVariableName == "") {
				Dialogs.Error("Please select a variable.");
				return false;
			}
			if (IsAttributeComboBoxEnabled() && Element.AttributeId == null) {
				Dialogs.Error("Please select an attribute.");
				return false;
			}
			// If the output part reports a problem, the problem is shown and OK is refused, so the
			// dialog stays open.
			if (outputVariableFormPart.OnOKPressed().ShowErrorDialog())
				return false;

			// Count needs no attribute, so any earlier selection is discarded on accept.
			if (!IsAttributeComboBoxEnabled()) {
				Element.AttributeId = null;
			}
			return true;
		}

		private bool IsAttributeComboBoxEnabled() {
			return Element.AggregateFunction != AggregateFunctionEnum.Count;
		}

		/// <summary>
		/// Yields identifiers of the aggregatable attributes of the list's entity. It yields
		/// nothing when there is no variable, the variable is not a list, or the list has no
		/// entity.
		/// </summary>
		private IEnumerable<AttributeIdentifier> GetValidAttributes(Variable inputVariable)
		{
			if (inputVariable != null) {
				var variableType = inputVariable.DataType;
				if (variableType.Kind == DataTypeKind.List) {
					var entity = variableType.Entity;
					if (entity != null) {
						foreach (var attribute in entity.GetAttributes(true, true, false)) {
							if (Attr.IsAggregatableType(attribute.Type))
								yield return attribute.Identifier;
						}
					}
				}
			}
			else {
				yield break;
			}
		}
	}
}
