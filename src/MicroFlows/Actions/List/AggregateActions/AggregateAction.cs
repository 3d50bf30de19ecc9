/*
 * Models a microflow step that reduces a list variable to one value (sum, average, count, minimum
 * or maximum) and stores it under an output variable name. The four settings sit in undo-aware
 * fields exposed as model properties. The caption, the result data type and the validation are all
 * derived from those fields. Edit opens AggregateActionForm inside a transaction. Renaming and
 * used-variable queries concern only the input variable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;
using Zenranix.Modeler.DomainModels;
using Attr = Zenranix.Modeler.DomainModels.Attr;

namespace Zenranix.Modeler.MicroFlows.Actions.List.AggregateActions {
	[ModelClass("Microflows", "AggregateAction")]
	[UIName("Aggregate List")]
	public class AggregateAction : MicroflowAction, IContextMenu, IVariableSource, IUseVariable {
		#region Model properties
		/// <summary>
		/// Each setting is wrapped in UndoAware bound to this action so that edits can be undone;
		/// an empty string for either variable name means "not chosen", which GetCaption, Check and
		/// GetUsedVariables all test for.
		/// </summary>
		private readonly UndoAware<string> _outputVariableName;
		private readonly UndoAware<AttributeIdentifier> _attribute;
		private readonly UndoAware<string> _inputVariableName;
		private readonly UndoAware<AggregateFunctionEnum> _aggregateFunction;

		public AggregateAction(ActionActivity container)
			: base(container) {
			_outputVariableName = new UndoAware<string>(this, "");
			// A new action starts as Sum with no attribute, so it fails Check until an attribute
			// is picked.
			_aggregateFunction = new UndoAware<AggregateFunctionEnum>(this, AggregateFunctionEnum.Sum);
			_attribute = new UndoAware<AttributeIdentifier>(this, null);
			_inputVariableName = new UndoAware<string>(this, "");
		}

		/// <summary>
		/// The stored property name "AggregateVariableName" differs from the C# name, so persisted
		/// models must keep using that key.
		/// </summary>
		[ModelProperty("AggregateVariableName", RetentionType.Model)]
		public string InputVariableName {
			get { return _inputVariableName.Value; }
			set { _inputVariableName.Value = value; }
		}

		/// <summary>
		/// Resolves the identifier against this action on every read; VariableDataType uses it only
		/// for Sum, Minimum and Maximum.
		/// </summary>
		private IAttr Attribute {
			get { return AttributeId.ApplyResolve(this); }
		}

		[ModelProperty("Attribute", RetentionType.Model)]
		public AttributeIdentifier AttributeId {
			get { return _attribute.Value; }
			set { _attribute.Value = value; }
		}

		[ModelProperty("AggregateFunction", RetentionType.Model)]
		public AggregateFunctionEnum AggregateFunction {
			get { return _aggregateFunction.Value; }
			set { _aggregateFunction.Value = value; }
		}
		#endregion

		public override void Edit() {
			FormSpecUtil.ShowDialogInTransaction(new AggregateActionForm(this), 
				this, "edit aggregate action");
		}

		public List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location)
		{
			var menuItems = new List<ToolStripItem>();

			// When the input variable is missing or is neither an object nor a list, the entity is
			// null and that null is what gets passed to GetGoToEntityItem.
			var variable = GetMicroflow().FindVariable(InputVariableName);

		    var entity =
		        variable == null
		            ? null
		            : variable.DataType.IsObjectOrList
		                  ? variable.DataType.Entity
		                  : null;

			menuItems.Add(GetGoToEntityItem(entity));
			return menuItems;
		}


		protected override bool? HasRuntimeSideEffect {
			get { return false; }
		}

		public override string GetCaption() {
			string caption = "";
			switch (AggregateFunction) {
				case AggregateFunctionEnum.Sum:
					caption = "Take sum";
					break;
				case AggregateFunctionEnum.Average:
					caption = "Take average";
					break;
				case AggregateFunctionEnum.Count:
					caption = "Count";
					break;
				case AggregateFunctionEnum.Minimum:
					caption = "Take minimum";
					break;
				case AggregateFunctionEnum.Maximum:
					caption = "Take maximum";
					break;
			}

			// Example: Sum with attribute Price over Orders gives "Take sum of attribute 'Price'
			// in Orders", while Count over Orders gives "Count Orders"; with no input variable
			// only the function phrase remains.
			if (InputVariableName != "") {
				if (AggregateFunction != AggregateFunctionEnum.Count && AttributeId != null)
					caption += " of attribute '" + AttributeId.Name + "' in";
				caption += " " + InputVariableName;
			}
			return caption;
		}

		public override string GetHelpPageName() {
			return "Aggregate+List";
		}

		[ModelProperty("VariableName", RetentionType.Model)]
		public string VariableName {
			get { return _outputVariableName.Value; }
			set { _outputVariableName.Value = value; }
		}


		/// <summary>
		/// Saved with ModelCache retention and always mirrors VariableDataType, so the stored type
		/// follows the function and attribute.
		/// </summary>
		[ModelProperty("Type", RetentionType.ModelCache)]
		protected DataType RuntimeDataType {
			get { return VariableDataType; }
		}

		/// <summary>
		/// Count yields Integer and Average yields Float whatever the attribute. Sum, Minimum and
		/// Maximum take their type from the resolved attribute, for example the type derived from a
		/// Currency attribute. They yield Unknown when the attribute does not resolve.
		/// </summary>
		public DataType VariableDataType {
			get {
				switch (AggregateFunction) {
					case AggregateFunctionEnum.Count:
						return DataType.Integer;
					case AggregateFunctionEnum.Average:
						return DataType.Float;
					case AggregateFunctionEnum.Sum:
					case AggregateFunctionEnum.Minimum:
					case AggregateFunctionEnum.Maximum:
						var attribute = Attribute;
						return attribute == null ? DataType.Unknown : DataType.FromAttribute(attribute);
					default:
						return DataType.Unknown;
				}
			}
		}

		public override void CollectUsages(Usages usages) {
			// Registers the attribute reference so that usage searches for that attribute find
			// this action.
			usages.AddUsage(this, AttributeId, "");
		}

		public override void Check(Problems problems) {
			var inputVariable = ScopeVariables.FirstOrDefault(v => v.Name == InputVariableName);

			// An empty name and a name that matches no variable in scope produce the same error.
			if (InputVariableName == "" || inputVariable == null) {
				problems.AddError("Aggregate function must specify a valid input variable.").At(this);
			}

			if (inputVariable != null) {
				if (inputVariable.DataType.Kind != DataTypeKind.List) {
					problems.AddError("Input variable '{0}' must be of type 'List'.", InputVariableName).At(this);
				}
			}

			if (!Container.ScopeVariables.Contains(inputVariable)) {
				problems.AddError("Input variable '{0}' is used but is out of scope.", InputVariableName).At(this);
			}

			if (VariableName == "") {
				problems.AddError("No output variable name specified.").At(this);
			}

			// A null identifier and one that no longer resolves are both treated as "no
			// attribute", which is an error for every function except Count.
			var attribute = AttributeId == null ? null : AttributeId.Resolve(this);

			if (attribute == null) {
				if (AggregateFunction != AggregateFunctionEnum.Count) {
					problems.AddError("Aggregate function must specify a valid attribute.").At(this);
				}
			} else {
				// Only the five numeric attribute types pass; any other attribute type produces an
				// error.
				switch (attribute.Type) {
					case AttributeType.AutoNumber:
					case AttributeType.Currency:
					case AttributeType.Float:
					case AttributeType.Integer:
					case AttributeType.Long:
						break;
					default:
						problems.AddError("Selected attribute must be of type 'AutoNumber', 'Currency', 'Float', 'Integer' or 'Long'.").At(this);
						break;
				}
			}
		}

		#region IVariableSource Members

		/// <summary>
		/// Only the input variable is renamed here; the output VariableName is not touched.
		/// </summary>
		public void RenameVariable(string oldName, string newName) {
			if (InputVariableName == oldName)
				InputVariableName = newName;
		}

		/// <summary>
		/// Returns an empty list when no input is chosen, otherwise a one-element list holding the
		/// input name.
		/// </summary>
		public IList<string> GetUsedVariables()
		{
			return InputVariableName == ""
			           ? new List<string>()
			           : ListUtil.New(InputVariableName);
		}

		#endregion
	}
}
