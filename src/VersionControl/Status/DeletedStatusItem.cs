/*
 * Status entry for a unit that no longer exists, so it keeps the ID, type, name and module name
 * given at construction instead of reading them from a unit. Reverting restores the unit by its ID
 * through RevUtil.
 */
using System;

namespace Zenranix.Modeler.VersionControl.Status
{
	public class DeletedStatusItem : ProjectStatusItem
	{
		private readonly Guid unitID;
		private readonly Type unitType;
		private readonly string unitName;
		private readonly String moduleName;

		public DeletedStatusItem(Guid unitID, Type unitType, string unitName, string moduleName)
		{
			this.unitID = unitID;
			this.unitType = unitType;
			this.unitName = unitName;
			this.moduleName = moduleName;
		}

		public override ProjectStatusKind Status
		{
			get { return ProjectStatusKind.Deleted; }
		}

		public override Guid UnitID
		{
			get { return unitID; }
		}

		public override Type UnitType
		{
			get { return unitType; }
		}

		public override string UnitName
		{
			get { return unitName; }
		}

		public override string ItemText
		{
			// An unnamed unit is shown as its type description in parentheses.
			get { return string.IsNullOrEmpty(unitName) ? "(" + Utility.Description.Type(unitType) + ")" : unitName; }
		}

		public override string ModuleName
		{
			get { return moduleName; }
		}

		/// <summary>
		/// Always true, so the inherited GetTasks offers "Revert change" for every deleted item.
		/// </summary>
		public override bool CanRevertDocument()
		{
			return true;
		}

		public override void RevertDocument()
		{
			RevUtil.RevertDeletedUnit(UnitID);
		}
	}
}
