/*
 * Status item backed by a live storage unit. It reads the ID, type, names and module from that
 * unit on each access, and navigates to the unit through ProjectLocation.
 */
using System;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using System.Windows.Forms;

namespace Zenranix.Modeler.VersionControl.Status
{
	public abstract class UnitStatusItem : ProjectStatusItem
	{
		protected readonly IStorageUnit unit;

		protected UnitStatusItem(IStorageUnit unit)
		{
			this.unit = unit;
		}

		public IStorageUnit Unit
		{
			get { return unit; }
		}

		public override Guid UnitID
		{
			get { return unit.ID; }
		}

		public override Type UnitType
		{
			get { return unit.GetType(); }
		}

		public override string UnitName
		{
			// An unnamed unit gives an empty UnitName, while ItemText shows its type description
			// in parentheses instead.
			get { return unit is INamedObject ? ((INamedObject)unit).Name : ""; }
		}

		public override string ItemText
		{
			get
			{
				return unit is INamedObject
					? ((INamedObject)unit).Name
					: "(" + Description.Type(unit, false) + ")";
			}
		}

		public override string ModuleName
		{
			get
			{
				IModule module = GetModule();
				return module == null ? "" : module.Name;
			}
		}

		/// <summary>
		/// Only documents and folders supply a module. Any other unit yields null, which ModuleName
		/// turns into an empty string.
		/// </summary>
		private IModule GetModule()
		{
			IDocument document = unit as IDocument;
			if (document != null) return document.GetModule();

			FolderBase folder = unit as FolderBase;
			if (folder != null) return folder.GetModule();

			return null;
		}

		public override bool CanGoto()
		{
			return true;
		}

		public override void GoTo()
		{
			new ProjectLocation(unit).GoTo();
		}
	}
}
