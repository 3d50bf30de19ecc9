/*
 * Builds a module security tab with two grids. The first shows which module roles may access each
 * secured document. The second lists the public usages of the selected document. Project usages
 * are collected once, in the constructor. Only documents that have roles or are public are kept,
 * public ones first, then by name. Selecting exactly one access row rebuilds the usages grid,
 * which reads the selected row. Role delete, duplicate and rename calls from the roles tab update
 * the rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Utility.UIFramework;
using Zenranix.Modeler.Utility.UIFramework.Specs;
using Zenranix.Modeler.Utility.UIFramework.Specs.GridSpecs;

namespace Zenranix.Modeler.Security
{
	[Export(typeof(IModuleSecurityFormTabPage))]
	public abstract class AccessFormPart : IModuleSecurityFormTabPage
	{
		protected readonly ModuleSecurity document;

		private readonly string typeName;

		private readonly bool usedImplicitly;

		private readonly IList<AccessRow> accessRows;
		/// <summary>
		/// Identifiers that need module roles, taken from the usages. This set is passed to every
		/// AccessRow.
		/// </summary>
		private readonly HashSet<IIdentifier> publicIds;

		/// <summary>
		/// Assigned in InitUsagesGrid and null before then, which is why the selection handler
		/// checks it.
		/// </summary>
		private Grid grdUsages;

		private AccessRow selectedAccessRow;
		private static readonly Bitmap OPEN_ICON = Properties.Resources.open_document_16_h;

		private readonly IUsages usages;

		protected AccessFormPart(ModuleSecurity document, IEnumerable<ISecuredDocument> documents, string typeName, bool usedImplicitly, ModuleRolesFormPart moduleRolesFormPart)
		{
			this.document = document;
			this.typeName = typeName;
			this.usedImplicitly = usedImplicitly;

			this.usages = document.GetProject().CollectUsages();
			this.publicIds = this.usages.IdsThatNeedModuleRoles;
			// OrderBy on !IsPublic sorts false before true, so public rows come first. ThenBy
			// orders each group by name.
			this.accessRows = documents.Select(securedDocument => new AccessRow(this.publicIds, securedDocument)).
				Where(r => r.Document.AllowedRoleIds.Any() || r.IsPublic).
				OrderBy(r => !r.IsPublic).ThenBy(r => r.Document.Name).ToList();
		}

		public void CollectControls(TabPageSpec tabPage, bool editable)
		{
			// Grid caption made from the type name, the module name and the module's role names
			// separated by commas. The usages grid reuses it with "usages" appended.
			var what = typeName + " of " + document.Container.Name + " " + document.ModuleRoles.Select(r => r.Name).CommaSeparated();

			var textLink = "Note: Changes you make here modify the corresponding " + typeName.LowerCaseFirst() + "s.";
			if (!usedImplicitly)
			{
				// The yellow note appears only when some non-public row holds roles, the same rule
				// that colours cells in InitAccessGrid.
				if (accessRows.Any(r => !r.IsPublic && r.ModuleRoles.Any()))
					textLink += Environment.NewLine + string.Format("Yellow cells indicate {0}s that have roles assigned to them but are never used from the client API.", typeName.LowerCaseFirst());
			}

			tabPage.AddLabel(textLink);
			tabPage.AddGrid(what, () => this.accessRows, this.InitAccessGrid, height: 400).
				Editable(editable).
				Resizable();

			tabPage.AddGrid(what + "usages", this.GetUsagesGridItems, this.InitUsagesGrid, height: 120);
		}

		protected virtual void InitAccessGrid(GridConfig<AccessRow> config)
		{
			config.FullRowSelect = false;
			config.MultiSelect = true;
			config.AddImageColumn("", 25, r => ImageRegistry.Get(r.Document)).FixedWidth().Frozen();
			config.AddTextColumn(typeName, 200, r => r.Document.Name).FixedWidth().Frozen();
			foreach (var role in this.document.ModuleRolesSorted)
			{
				// A copy for each iteration, so that each column's getter, setter and colour
				// lambdas use their own role.
				var moduleRoleCopy = role;
				config.AddCheckBoxColumn(role.Name, 100, r => r.HasModuleRole(moduleRoleCopy)).
					FixedWidth().
					Set((r, b) => r.GrantModuleRole(moduleRoleCopy, b)).
					BackColor(r => !this.usedImplicitly && !r.IsPublic && r.HasModuleRole(moduleRoleCopy) ? Color.Yellow : Color.White);
			}
			config.AddToolEditButton(ar => DocumentUtil.Edit(ar.Document, null), "Edit").
				Caption("Open " + typeName.ToLowerInvariant());

			config.SelectionChanged += this.OnAccessGridSelectionChanged;
		}

		private void OnAccessGridSelectionChanged(List<AccessRow> rows)
		{
			// Multi-select is on, so the usages grid shows items only when exactly one row is
			// selected.
			this.selectedAccessRow = rows.Count == 1 ? rows[0] : null;
			if (this.grdUsages != null)
				this.grdUsages.Rebuild();
		}

		private void InitUsagesGrid(GridConfig<Usage> config)
		{
			config.FullRowSelect = true;
			config.MultiSelect = false;
			config.AddTextColumn("Document", 10, o => o.Document.TypeAndName());
			config.AddTextColumn("Object", 10, o => o.FocusableOrigin.TypeAndName());
			config.AddToolEditButton(GoToUsage, "Edit").
				Caption("Show usage").
				Image(OPEN_ICON);
			// Kept so that selection changes in the access grid can rebuild this grid.
			this.grdUsages = config.GetUnderlyingGrid();
		}

		private static void GoToUsage(Usage usage)
		{
			// Opens the document focused on the usage only when it has no model editor. Otherwise
			// it shows a message.
			if (!DocumentUtil.HasModelEditor(usage.Document))
				DocumentUtil.Edit(usage.Document, usage.FocusableOrigin);
			else
				Dialogs.Info("Cannot show usages in pop-up editors.");
		}

		private IEnumerable<Usage> GetUsagesGridItems()
		{
			if (this.selectedAccessRow == null)
				return Enumerable.Empty<Usage>();
			var document = this.selectedAccessRow.Document;
			// Finds every reference to the document, including contained and irrelevant ones, then
			// keeps only public uses.
			return this.usages.FindUsagesOf(null, document.Identifier, skipContainedReferences: false, onlyRelevantReferences: false).Where(usage => usage.IsPublicUse);
		}

		public virtual void DeleteModuleRole(ModuleRole role)
		{
			foreach (var row in accessRows)
				row.Remove(role);
		}

		public virtual void DuplicateModuleRole(ModuleRole original, ModuleRole newModuleRole)
		{
			foreach (var row in accessRows)
			{
				// A duplicated role gets the same grants as the original on every row that had it.
				if (row.ModuleRoles.Contains(original.Identifier))
					row.GrantModuleRole(newModuleRole, true);
			}
		}

		public virtual void AddModuleRole(ModuleRole role)
		{
		}

		public void Shown()
		{
		}

		/// <summary>
		/// Updates every row so that its role grants follow the renamed identifier.
		/// </summary>
		public virtual void RenameModuleRole(ModuleRoleIdentifier oldId, ModuleRoleIdentifier newId)
		{
			foreach (var row in accessRows)
				row.Rename(oldId, newId);
		}
	}
}
