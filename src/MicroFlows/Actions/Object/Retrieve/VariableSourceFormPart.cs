/*
 * Shows an output variable's name, and optionally its type, and proposes a unique default name
 * based on the variable's data type until the user edits it. The constructor reads the current
 * name through the pointer, and a non-empty name counts as chosen by the user. CollectControls
 * refreshes the suggestion first and then binds a Name box; its setter marks the name as
 * user-chosen and its validator checks the syntax and that no other variable has the name.
 * BeforeCommit renames the variable in the microflow and writes the new name back through the
 * pointer, but only when it differs from the stored name.
 */
using System;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve
{
	[OldStyle("Please use OutputVariableFormPart instead.")]
	public sealed class VariableSourceFormPart : IFormPart
	{
		readonly string nameSuggestion;
		readonly bool showOutputType;
		readonly Pointer<string> variableNamePtr;
		readonly Func<bool> isNameEditable;
		readonly Func<DataType> getVariableDataType;
		readonly MicroflowBase microflow;

		string newOutputVariableName;
		bool userHasChangedName;

		/// <summary>
		/// Takes the microflow from the action and passes the prefix on as the name suggestion.
		/// </summary>
		public static VariableSourceFormPart New<VariableSourceAction>(VariableSourceAction variableSource, Pointer<string> variableNamePtr, Func<bool> isNameEditable, Func<DataType> getVariableDataType, string objectVariableNamePrefix = "", bool showOutputType = false) where VariableSourceAction : MicroflowAction
		{
			return new VariableSourceFormPart(variableNamePtr, isNameEditable, getVariableDataType, variableSource.GetMicroflow(), objectVariableNamePrefix, showOutputType);
		}

		/// <summary>
		/// For actions that are variable sources themselves, this wraps VariableName in a pointer,
		/// so a commit writes straight into the action.
		/// </summary>
		public static VariableSourceFormPart New<VariableSourceAction>(VariableSourceAction variableSource, Func<bool> isNameEditable, Func<DataType> getVariableDataType, string objectVariableNamePrefix = "", bool showOutputType = false) where VariableSourceAction : MicroflowAction, IVariableSource
		{
			return VariableSourceFormPart.New(variableSource, PointerUtil.New<string>(() => variableSource.VariableName, v => variableSource.VariableName = v), isNameEditable, getVariableDataType, objectVariableNamePrefix, showOutputType);
		}

		public VariableSourceFormPart(Pointer<string> variableNamePtr, Func<bool> isNameEditable, Func<DataType> getVariableDataType, MicroflowBase microflow, string nameSuggestion = "", bool showOutputType = false)
		{
			this.nameSuggestion = nameSuggestion;
			this.showOutputType = showOutputType;
			this.variableNamePtr = variableNamePtr;
			this.isNameEditable = isNameEditable;
			this.getVariableDataType = getVariableDataType;
			this.microflow = microflow;

			// Default is empty string - in this case generate new one
			newOutputVariableName = variableNamePtr.Get();
			// An existing action therefore keeps its stored name, and UpdateName never replaces it
			// with a suggestion.
			userHasChangedName = newOutputVariableName != "";
		}

		/// <summary>
		/// Example: with suggestion "New", an object type whose entity is Customer gives the base
		/// "NewCustomer", and a list of it gives "NewCustomerList". Any other type gives the
		/// suggestion, or "Variable" when the suggestion is empty. The microflow then turns the
		/// base into a unique name.
		/// </summary>
		void UpdateName()
		{
			if (userHasChangedName)
			{
				return;
			}
			DataType dataType = getVariableDataType();
			string nameBase;
			if (dataType.IsObject)
			{
				nameBase = nameSuggestion + dataType.EntityId.Name;
			}
			else if (dataType.IsList)
			{
				nameBase = nameSuggestion + dataType.EntityId.Name + "List";
			}
			else
			{
				nameBase = string.IsNullOrEmpty(nameSuggestion) ? "Variable" : nameSuggestion;
			}
			newOutputVariableName = microflow.GetUniqueVariableName(nameBase, false);
		}

		public void CollectControls(IGroup grp)
		{	
			// Runs before the controls are bound, so the Name box shows a suggestion based on the
			// current data type.
			UpdateName();
			if (showOutputType)
				grp.AddTextBox("Type").Get(() => getVariableDataType().ToString());
			grp.AddTextBox("Name").Get(() => newOutputVariableName).Set(v =>
			{
				newOutputVariableName = v;
				// After the first edit, suggestions stop for as long as this part exists.
				userHasChangedName = true;
			}).Editable(isNameEditable()).Validate(() =>
				{
					// Validation is skipped when the name is read-only or equals the stored name,
					// so an unchanged existing name is not reported as clashing with itself.
					if (!isNameEditable() || !NameHasChanged)
					{
						return null;
					}
					var result = NameUtil.IsValidName(Variable.NameConfig, newOutputVariableName);
					if (!result.Successful)
					{
						return Validation.BlockingError(result.ErrorMessage);
					}
					if (VariableWithSameNameExists())
					{
						return Validation.BlockingError("Another variable with the same name as the output variable already exists.");
					}
					return null;
				}
			);
		}

		private bool VariableWithSameNameExists()
		{
			// An empty name is never reported as a duplicate.
			if (string.IsNullOrEmpty(newOutputVariableName))
			{
				return false;
			}
			// Note this also finds non-scope variables
			return microflow.FindVariable(newOutputVariableName) != null;
		}

		public bool BeforeCommit()
		{
			if (NameHasChanged)
			{
				// The rename uses the old name from the pointer, so it must come before the
				// pointer is overwritten; in the other order, RenameVariable would get the new
				// name as the old one.
				microflow.RenameVariable(variableNamePtr.Get(), newOutputVariableName);
				variableNamePtr.Set(newOutputVariableName);
				return true;
			}
			return true;
		}

		/// <summary>
		/// Reads the pointer on every call, so it also sees names written through the pointer
		/// elsewhere.
		/// </summary>
		bool NameHasChanged { get { return newOutputVariableName != variableNamePtr.Get(); } }
	}
}
