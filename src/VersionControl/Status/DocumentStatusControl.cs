/*
 * Shows, in a grid, element-level version-control differences for one document selected from the
 * project status. Loading reads the working-copy unit from the project file. For plain changes it
 * diffs that unit against a base; for a contents conflict it builds three lists: the other side's
 * changes, my changes and three-way conflicts. The Mode property is derived from the item kind and
 * the toggle buttons on the shared RevStatusControl, and it picks both the list the grid shows and
 * the status columns. Going to a row opens the element and, when the row has object-level details,
 * hands it to the ObjectStatusControl.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Storage.Mpr;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.Common;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using Zenranix.Modeler.Utility.Grids;

namespace Zenranix.Modeler.VersionControl.Status
{
	public class DocumentStatusControl : UserControl
	{
		private IStorageUnit unit;
		/// <summary>
		/// Each list holds the rows for one Mode; DocumentStatusItems reads and writes whichever
		/// one the current Mode selects.
		/// </summary>
		private List<DocumentStatusItem> conflicts = new List<DocumentStatusItem>();
		private List<DocumentStatusItem> mineDiffs = new List<DocumentStatusItem>();
		private List<DocumentStatusItem> headDiffs = new List<DocumentStatusItem>();
		/// <summary>
		/// Label for the other side: "Merge end" when the cache reports a merge conflict, otherwise
		/// "Theirs"; used as a column header and, lowercased, in a button caption.
		/// </summary>
		private string headCaption;

		private IContainer components;
		private NodeTextBox nodeConflict;
		private NodeTextBox nodeElement;
		private NodeTextBox nodeDocument;
		private NodeTextBox nodeModule;
		private TreeColumn colConflict;
		private TreeColumn colElement;
		private TreeColumn colDocument;
		private TreeColumn colModule;
		private Grid grid;

		public DocumentStatusControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// True only while the shared status control shows the document level rather than the
		/// object level.
		/// </summary>
		public bool IsActive { get { return ModelerGui.Instance.MainForm.RevStatusControl.ActiveLevel == StatusLevel.Document; } }

		internal UnitStatusItem Item { get; private set; }

		private static RevStatusControl RevStatusControl { get { return Zenranix.Modeler.VersionControl.Status.RevStatusControl.Instance; } }

		internal bool IsConflict { get; private set; }

		/// <summary>
		/// Data must load first because InitGrid reads Mode and headCaption set by InitData; if
		/// loading fails, the grid and the active level are left untouched.
		/// </summary>
		internal void Init(UnitStatusItem _item)
		{
			if (!InitData(_item)) return;
			InitGrid();
			RevStatusControl.Activate(StatusLevel.Document);
		}

		private bool InitData(UnitStatusItem _item)
		{
			Item = _item;
			unit = _item.Unit;
			// Only contents conflicts count here; a TreeConflictStatusItem takes the changes path,
			// just with the conflict's base file.
			IsConflict = Item is ContentsConflictStatusItem;
			IProject project = ModelerGui.Instance.Project;
			headCaption = project.RevStatusCache.ConflictType == ConflictType.Merge ? "Merge end" : "Theirs";
			string fileOfMine = project.FilePath;
			MprUnit mineUnit = MprLoader.LoadUnit(fileOfMine, unit.ID);
			// The lists are replaced before loading, so a failed load leaves empty lists instead
			// of rows from a previous document.
			conflicts = new List<DocumentStatusItem>();
			mineDiffs = new List<DocumentStatusItem>();
			headDiffs = new List<DocumentStatusItem>();
			if (IsConflict)
			{
				if (!InitConflictData(fileOfMine, mineUnit)) return false;
			}
			else
				if (!InitChangesData(project, mineUnit)) return false;
			RevStatusControl.UpdateTaskBar();
			return true;
		}

		private bool InitChangesData(IProject project, MprUnit mineUnit)
		{
			// The breadcrumb is updated only when the progress call reports success.
			bool ok = Dialogs.ProgressDo(true, false, info => DoInitChangesData(project, mineUnit, info));
			if (ok)
				RevStatusControl.SetDocumentBreadCrumb(Description.TypeAndName(unit, false, true), false);
			return ok;
		}

		private void DoInitChangesData(IProject project, MprUnit mineUnit, IProgressInfo info)
		{
			info.ReportMessage("Retrieving changes...");
			string fileOfBase;
			// A tree conflict takes its base from the conflict files; otherwise the cached base
			// project file is refreshed first, then used.
			if (Item is TreeConflictStatusItem)
			{
				string fileOfTheirs; // not needed
				if (!GetConflictFilePaths(project.FilePath, out fileOfTheirs, out fileOfBase))
				{
					info.Cancelled = true;
					return;
				}
			}
			else
			{
				project.RevStatusCache.ProjectBaseFileCache.EnsureUpToDate(info);
				fileOfBase = project.RevStatusCache.ProjectBaseFileCache.BaseFilePath;
			}
			MprUnit baseUnit = MprLoader.LoadUnit(fileOfBase, unit.ID);
			// The setter stores into the list for the current Mode: an ordinary modified item
			// gives Mine, so mineDiffs is filled, while a tree conflict with OutgoingDeleted gives
			// Head, so headDiffs is filled.
			DocumentStatusItems = new StatusDiffer(baseUnit, mineUnit).Run();
		}

		private bool InitConflictData(string projectFilePath, MprUnit mineUnit)
		{
			string fileOfOther;
			string fileOfBase;
			if (!GetConflictFilePaths(projectFilePath, out fileOfOther, out fileOfBase)) return false;
			MprUnit baseUnit = MprLoader.LoadUnit(fileOfBase, unit.ID);
			// A null base unit means the document did not exist in the base, so no three-way
			// comparison is possible.
			if (baseUnit == null)
			{
				Dialogs.Error("Cannot show details because the document was added.");
				return false;
			}
			MprUnit otherUnit = MprLoader.LoadUnit(fileOfOther, unit.ID);
			// All three comparisons share the same base unit: base vs other, base vs mine, and
			// base/other/mine for conflicts.
			headDiffs = new StatusDiffer(baseUnit, otherUnit).Run();
			mineDiffs = new StatusDiffer(baseUnit, mineUnit).Run();
			conflicts = new StatusConflicter(baseUnit, otherUnit, mineUnit).Run();
			// Checking Conflicts and clearing the other two buttons makes Mode return Conflicts.
			// The captions show counts, e.g. 3 local diffs with headCaption "Theirs" give "Changes
			// in mine (3)" and "Changes in theirs (…)".
			RevStatusControl.BtnConflicts.Checked = true;
			RevStatusControl.BtnMyChanges.Checked = RevStatusControl.BtnTheirChanges.Checked = false;
			RevStatusControl.BtnMyChanges.Text = "Changes in mine (" + mineDiffs.Count + ")";
			RevStatusControl.BtnTheirChanges.Text = "Changes in " + headCaption.ToLower() + " (" + headDiffs.Count + ")";
			RevStatusControl.SetDocumentBreadCrumb(Description.TypeAndName(unit, false, true), true);
			return true;
		}

		private static bool GetConflictFilePaths(string projectFilePath, out string headFilePath, out string baseFilePath)
		{
			// The utility returns base before head, the reverse of this method's out parameter
			// order.
			if (!SvnUtil.GetConflictedFilePaths(projectFilePath, out baseFilePath, out headFilePath))
			{
				Dialogs.Error("Unable to find conflicted files.");
				return false;
			}
			if (RevUtil.IsConversionNeeded(baseFilePath) || RevUtil.IsConversionNeeded(headFilePath))
			{
				Dialogs.Error("Cannot show details because the project was converted to a newer version.");
				return false;
			}
			return true;
		}

		internal void InitGrid()
		{
			// The grid gets a getter, so it reads whichever list Mode selects when it asks; the
			// status columns below follow the Mode value read when this configuration runs.
			grid.Init(() => DocumentStatusItems, config =>
			{
				config.ShowToolbar = false;
				config.AddToolEditButton(GoTo);
				config.AddImageColumn("", 20, r => r.ElementIcon).FixedWidth();
				config.AddTextColumn("Element", 30, r => r.ElementText);
				// Conflicts mode shows both sides' status; Head and Mine each show a single
				// NewStatus column headed by headCaption or "Mine".
				if (Mode == DocumentStatusMode.Conflicts)
				{
					config.AddImageColumn("", 20, r => r.HeadStatusIcon).FixedWidth();
					config.AddTextColumn(headCaption, 100, r => r.HeadStatus.GetCaption()).FixedWidth();
					config.AddImageColumn("", 20, r => r.MineStatusIcon).FixedWidth();
					config.AddTextColumn("Mine", 100, r => r.MineStatus.GetCaption()).FixedWidth();
				}
				if (Mode == DocumentStatusMode.Head)
				{
					config.AddImageColumn("", 20, r => r.NewStatusIcon).FixedWidth();
					config.AddTextColumn(headCaption, 100, r => r.NewStatus.GetCaption()).FixedWidth();
				}
				if (Mode == DocumentStatusMode.Mine)
				{
					config.AddImageColumn("", 20, r => r.NewStatusIcon).FixedWidth();
					config.AddTextColumn("Mine", 100, r => r.NewStatus.GetCaption()).FixedWidth();
				}
			});
		}

		private List<DocumentStatusItem> DocumentStatusItems
		{
			get
			{
				switch (Mode)
				{
					case DocumentStatusMode.Conflicts: return conflicts;
					case DocumentStatusMode.Head: return headDiffs;
					default: return mineDiffs;
				}
			}
			set
			{
				if (Mode == DocumentStatusMode.Conflicts) conflicts = value;
				else if (Mode == DocumentStatusMode.Head) headDiffs = value;
				else mineDiffs = value;
			}
		}

		private void GoTo(DocumentStatusItem row)
		{
			// Navigation happens first; the object-level view is opened only when the row carries
			// object status items.
			NavigateToUnit(row.Object.ID);
			if (row.ObjectStatusItems.Count > 0)
				RevStatusControl.ObjectStatusControl.Init(row, Mode);
		}

		private void NavigateToUnit(Guid elementID)
		{
			IDocumentObject element;
			// For a document without a model editor, the element is looked up by ID in the unit
			// and its focus object is opened; if no element matches, Edit receives null. Other
			// units go to their project location.
			if (unit is IDocument && !((IDocument)unit).HasModelEditor())
			{
				element = unit.Find(o => o.ID == elementID) as IDocumentObject;
				if (element != null)
					element = element.GetFocusObject();
				((IDocument)unit).Edit(element);
			}
			else
				new ProjectLocation(unit).GoTo();
		}

		private DocumentStatusItem GetSelectedStatusRow()
		{
			// Returns the first selected status row, or null when nothing suitable is selected.
			return grid.GetSelectedObjects().Cast<object>().OfType<DocumentStatusItem>().FirstOrDefault();
		}

		private DocumentStatusMode Mode
		{
			// this weird logic is A) to pick the right sub-box in case of a conflict, and B) otherwise base it on doc status
			get
			{
				if (Item is TreeConflictStatusItem)
				{
					// E.g. an IncomingDeleted tree conflict has only local changes to show, so it
					// maps to Mine; other tree conflict types fall through to the button checks.
					if (Item.Unit.TreeConflict == TreeConflictType.IncomingDeleted)
						return DocumentStatusMode.Mine;
					if (Item.Unit.TreeConflict == TreeConflictType.OutgoingDeleted)
						return DocumentStatusMode.Head;
				}
				// Non-conflicts are always Mine; for conflicts the buttons are checked in order:
				// My changes, then Conflicts, else Head.
				if (!IsConflict || RevStatusControl.BtnMyChanges.Checked)
					return DocumentStatusMode.Mine;
				if (RevStatusControl.BtnConflicts.Checked)
					return DocumentStatusMode.Conflicts;
				return DocumentStatusMode.Head;
			}
		}

		public void ProjectClosed()
		{
			// Clears all three lists and rebuilds so the grid shows no rows from the closed
			// project.
			conflicts = new List<DocumentStatusItem>();
			mineDiffs = new List<DocumentStatusItem>();
			headDiffs = new List<DocumentStatusItem>();
			grid.Rebuild();
		}

		public void HandleSomethingChanged(UnitStatusItem projectItem)
		{
			// The result is ignored; after a failed load the grid rebuilds with the emptied lists.
			InitData(projectItem);
			grid.Rebuild();
			if (IsActive) return;
			// While the object level is shown, its item is looked up again in the reloaded rows;
			// if it is gone, the view falls back to the document level, otherwise the object view
			// refreshes with it.
			var item = DocumentStatusItems.Find(i => i.Equals(RevStatusControl.ObjectStatusControl.Item));
			if (item == null)
				RevStatusControl.Activate(StatusLevel.Document);
			else
				RevStatusControl.ObjectStatusControl.HandleSomethingChanged(item, Mode);
		}

		public void GoTo()
		{
			var row = GetSelectedStatusRow();
			if (row != null)
				GoTo(row);
		}

		private void grid_SelectionChanged()
		{
			// Only at document level, so the object level's button state is not overwritten.
			if (IsActive)
				DisenableGoToButton();
		}

		public void DisenableGoToButton()
		{
			// Go to is enabled exactly when a status row is selected.
			RevStatusControl.BtnGoTo.Enabled = GetSelectedStatusRow() != null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout setup: the grid fills the control and its SelectionChanged drives the Go to
		/// button state.
		/// </summary>
		private void InitializeComponent()
		{
			colConflict = new TreeColumn();
			colElement = new TreeColumn();
			colDocument = new TreeColumn();
			colModule = new TreeColumn();
			nodeConflict = new NodeTextBox();
			nodeElement = new NodeTextBox();
			nodeDocument = new NodeTextBox();
			nodeModule = new NodeTextBox();
			grid = new Grid();
			SuspendLayout();
			// 
			// colConflict
			// 
			colConflict.Header = "Conflict";
			colConflict.SortOrder = SortOrder.None;
			colConflict.TooltipText = null;
			colConflict.Width = 350;
			// 
			// colElement
			// 
			colElement.Header = "Element";
			colElement.SortOrder = SortOrder.None;
			colElement.TooltipText = null;
			colElement.Width = 250;
			// 
			// colDocument
			// 
			colDocument.Header = "Document";
			colDocument.SortOrder = SortOrder.None;
			colDocument.TooltipText = null;
			colDocument.Width = 250;
			// 
			// colModule
			// 
			colModule.Header = "Module";
			colModule.SortOrder = SortOrder.None;
			colModule.TooltipText = null;
			colModule.Width = 150;
			// 
			// nodeConflict
			// 
			nodeConflict.DataPropertyName = "Conflict";
			nodeConflict.EditEnabled = false;
			nodeConflict.IncrementalSearchEnabled = true;
			nodeConflict.LeftMargin = 3;
			nodeConflict.ParentColumn = colConflict;
			// 
			// nodeElement
			// 
			nodeElement.DataPropertyName = "Element";
			nodeElement.EditEnabled = false;
			nodeElement.IncrementalSearchEnabled = true;
			nodeElement.LeftMargin = 3;
			nodeElement.ParentColumn = colElement;
			// 
			// nodeDocument
			// 
			nodeDocument.DataPropertyName = "Document";
			nodeDocument.EditEnabled = false;
			nodeDocument.IncrementalSearchEnabled = true;
			nodeDocument.LeftMargin = 3;
			nodeDocument.ParentColumn = colDocument;
			// 
			// nodeModule
			// 
			nodeModule.DataPropertyName = "Module";
			nodeModule.EditEnabled = false;
			nodeModule.IncrementalSearchEnabled = true;
			nodeModule.LeftMargin = 3;
			nodeModule.ParentColumn = colModule;
			// 
			// grid
			// 
			grid.Dock = DockStyle.Fill;
			grid.Location = new Point(0, 0);
			grid.Name = "grid";
			grid.Size = new Size(886, 277);
			grid.TabIndex = 2;
			grid.SelectionChanged += grid_SelectionChanged;
			// 
			// DocumentStatusControl
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(grid);
			Name = "DocumentStatusControl";
			Size = new Size(886, 277);
			ResumeLayout(false);
		}
	}
}
