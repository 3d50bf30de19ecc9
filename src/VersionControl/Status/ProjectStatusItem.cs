/*
 * Abstract base for one entry in the project's change list, describing a unit by status, ID, type,
 * names and icons. Subclasses enable navigation by overriding CanGoto and GoTo, and reverting by
 * overriding CanRevertDocument and RevertDocument. GetTasks builds the context menu from the
 * revert capability. Two items are equal when their status and unit ID match, whatever their
 * concrete type or names.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility;
using System.Drawing;

namespace Zenranix.Modeler.VersionControl.Status
{
	public abstract class ProjectStatusItem
	{
		private static readonly Image revertImg = Resources.undo_16;

		public abstract ProjectStatusKind Status { get; }
		public abstract Guid UnitID { get; }
		public abstract Type UnitType { get; }
		public abstract string UnitName { get; }
		public abstract string ItemText { get; }
		public abstract string ModuleName { get; }

		public virtual string Details
		{
			get { return ""; }
		}

		public virtual bool CanRevertDocument()
		{
			return false;
		}

		public virtual void RevertDocument()
		{
			// Callers must check CanRevertDocument first, because the default implementation
			// throws.
			throw new InvalidOperationException();
		}

		public Image StatusIcon
		{
			get { return RevUtil.GetIcon(Status); }
		}

		public Image UnitIcon
		{
			get { return ImageRegistry.Get(UnitType); }
		}

		public virtual bool CanGoto()
		{
			return false;
		}

		public virtual void GoTo()
		{
		}

		public override bool Equals(Object obj)
		{
			ProjectStatusItem item = obj as ProjectStatusItem;
			if (item == null) return false;

			return Status == item.Status && UnitID == item.UnitID;
		}

		public override int GetHashCode()
		{
			// Combines the same two fields that Equals compares, so equal items hash alike.
			return Status.GetHashCode() ^ UnitID.GetHashCode();
		}

		/// <summary>
		/// A lazy iterator; subclasses that override it yield these items first and then append
		/// their own.
		/// </summary>
		public virtual IEnumerable<ToolStripItem> GetTasks()
		{
			if (CanRevertDocument())
			{
				yield return new ToolStripMenuItem("Revert change", revertImg,
					delegate
					{
						RevertDocument();
					});
			}
		}
	}
}
