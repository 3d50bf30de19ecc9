/*
 * Keeps the output variable name edited in a form and commits it through the given pointer when OK
 * is pressed, renaming the variable across the microflow.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.MicroFlows.Actions
{
	internal class OutputVariableFormPart
	{
		private readonly MicroflowBase microflow;
		private readonly Pointer<string> namePointer;

		private string currentName;
		private bool hasUserEditedName;

		public OutputVariableFormPart(MicroflowBase microflow, Pointer<string> namePointer)
		{
			this.microflow = microflow;
			this.namePointer = namePointer;

			bool useOldName = namePointer.Get() != "";
			currentName = useOldName ? namePointer.Get() : microflow.GetUniqueVariableName("Variable", false);
			// An existing name counts as user-edited, so UpdateName leaves it alone until the box
			// is cleared.
			hasUserEditedName = useOldName;
		}

		public void CollectControls(IGroup outputGroup)
		{
			outputGroup.AddTextBox("Variable").Get(() => currentName).Set(v =>
				{
					// Clearing the box lets suggestions take over again.
					hasUserEditedName = v != "";
					currentName = v;
				});
		}

		public void UpdateName(string suggestedName)
		{
			if (!hasUserEditedName)
			{
				// A suggestion equal to the stored name is kept as is, so it is not made unique
				// against the variable's own name.
				currentName = namePointer.Get() == suggestedName ? suggestedName : microflow.GetUniqueVariableName(suggestedName, false);
			}
		}

		public Result OnOKPressed()
		{
			string newName = currentName.Trim();

			Result result = NameUtil.IsValidName(Variable.NameConfig, newName);
			if (!result.Successful)
			{
				return result;
			}

			string oldName = namePointer.Get();
			bool changingName = newName != oldName;
			if (changingName)
			{
				Variable existingVariable = microflow.FindVariable(newName);

				if (existingVariable != null)
					return Result.Failure("A variable with the name '" + newName + "' already exists.");

				namePointer.Set(newName);

				// References are renamed only when the pointer actually holds the new name after
				// Set.
				if (namePointer.Get() == newName)
				{
					microflow.RenameVariable(oldName, newName);
				}
			}

			return Result.Success();
		}
	}
}
