/*
 * Shows the project-level version-control status as a grid of status items, with go-to and task
 * actions for the selected row. GetStatusItems supplies the rows from the project's status cache,
 * and falls back to a direct Subversion status query on the project file when the cache is empty.
 * FilterItems then narrows those rows using the filter menu buttons checked on the shared
 * RevStatusControl. Selection changes and HandleSomethingChanged keep that parent's go-to button,
 * task menu and active status level in step with the grid.
 */
namespace Zenranix.Modeler.VersionControl.Status
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;

	using SharpSvn;

	using Zenranix.Modeler.Core;
	using Zenranix.Modeler.Properties;
	using Zenranix.Modeler.Utility;
	using Zenranix.Modeler.Utility.Grids;

	using T = ProjectStatusItem;

	public class ProjectStatusControl: UserControl
	{
		static readonly Bitmap goToIcon = Resources.form_jump;

		private IContainer components;
		private Aga.Controls.Tree.NodeControls.NodeTextBox nodeConflict;
		private Aga.Controls.Tree.NodeControls.NodeTextBox nodeElement;
		private Aga.Controls.Tree.NodeControls.NodeTextBox nodeDocument;
		private Aga.Controls.Tree.NodeControls.NodeTextBox nodeModule;
		private Aga.Controls.Tree.TreeColumn colConflict;
		private Aga.Controls.Tree.TreeColumn colElement;
		private Aga.Controls.Tree.TreeColumn colDocument;
		private Aga.Controls.Tree.TreeColumn colModule;
		private Grid grid;

		public ProjectStatusControl()
		{
			InitializeComponent();
		}

		public bool IsActive { get { return ModelerGui.Instance.MainForm.RevStatusControl.ActiveLevel == StatusLevel.Project; } }

		public void InitGrid()
		{
			grid.Init<T>(GetStatusItems, config =>
			{
				config.ShowToolbar = false;

				config.AddToolEditButton(r => r.GoTo(), "Edit", null);
				config.ContextMenuShowing += grid_ContextMenuShowing;

				config.AddImageColumn("", 20, r => r.StatusIcon).FixedWidth();
				config.AddTextColumn("Status", 80, r => EnumUtil.GetCaption(r.Status)).FixedWidth();
				config.AddImageColumn("", 20, r => r.UnitIcon).FixedWidth();
				config.AddTextColumn("Item", 30, r => r.ItemText);
				config.AddTextColumn("Module", 30, r => r.ModuleName).Sort();
				config.AddTextColumn("Details", 70, r =>  r.Details).WrapContents();
			});
		}

		static IEnumerable<T> GetStatusItems()
		{
			var project = ModelerGui.Instance.Project;

			// With no project, or an unversioned one, the grid gets an empty read-only list.
			if (project == null || !project.IsVersioned)
				return new List<T>().ReadOnly();

			var result = project.RevStatusCache.Items;

			// An empty cache can still hide changes to the project file itself: any Subversion
			// status entry for its path yields a single ProjectFileModificationItem row.
			if (result.Count == 0)
			{
				System.Collections.ObjectModel.Collection<SvnStatusEventArgs> statuses = null;
				SvnUtil.ClientDo(c => c.GetStatus(project.FilePath, out statuses));

				if (statuses.Count > 0)
					result = new List<T> { new ProjectFileModificationItem() }.ReadOnly();
			}

			return FilterItems(result);
		}

		static IEnumerable<T> FilterItems(IEnumerable<T> items)
		{
			var checks = RevStatusControl.filterMenu.CheckedButtons.ToList();

			// With no checked buttons nothing is filtered; otherwise a row passes if any checked
			// button's Tag list holds its Status. For example, with buttons tagged {Modified} and
			// {Conflicted} checked, a Modified row stays and an Added row is dropped.
			if (!checks.Any())
				return items;

			return items.Where(psi => checks.Any(tmi => ((IList<ProjectStatusKind>)tmi.Tag).Contains(psi.Status)));
		}

		static RevStatusControl RevStatusControl { get { return RevStatusControl.Instance; } }

		static void grid_ContextMenuShowing(T row, List<ToolStripItem> items)
		{
			var taskItems = row.GetTasks();

			// The "Go to" entry comes first and only for rows that can go; a separator is added
			// only when both it and task items are present.
			if (row.CanGoto())
			{
				items.Add(new ToolStripMenuItem("Go to", goToIcon, (s, e) => row.GoTo()));
				if (taskItems.Any())
					items.Add(new ToolStripSeparator());
			}

			items.AddRange(taskItems);
		}

		public void Rebuild()
		{
			grid.Rebuild();
		}

		internal T GetSelectedRow()
		{
			// Returns the first selected object, or null when nothing is selected.
			return (T)grid.GetSelectedObjects().FirstOrDefault();
		}

		void grid_SelectionChanged()
		{
			DisenableGoToButton();
			RevStatusControl.DisenableTaskMenu();
		}

		internal void HandleSomethingChanged()
		{
			Rebuild();

			// At project level a rebuild is enough; otherwise the document level shows one item.
			// If the cache no longer holds it, the view returns to project level, else the
			// document view is refreshed with the cached instance.
			if (IsActive)
				return;

			var item = ModelerGui.Instance.Project.RevStatusCache.Items.FirstOrDefault(i => i.Equals(RevStatusControl.DocumentStatusControl.Item));

			if (item == null)
				RevStatusControl.Activate(StatusLevel.Project);
			else
				RevStatusControl.DocumentStatusControl.HandleSomethingChanged((UnitStatusItem)(object)item);
		}

		public void GoTo()
		{
			var item = GetSelectedRow();

			if (item != null)
				item.GoTo();
		}

		public void DisenableGoToButton()
		{
			// The go-to button belongs to the parent control, so it is left unchanged while
			// another level is active.
			if (IsActive)
			{
				var item = GetSelectedRow();

				RevStatusControl.BtnGoTo.Enabled = item != null && item.CanGoto();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.colConflict = new Aga.Controls.Tree.TreeColumn();
			this.colElement = new Aga.Controls.Tree.TreeColumn();
			this.colDocument = new Aga.Controls.Tree.TreeColumn();
			this.colModule = new Aga.Controls.Tree.TreeColumn();
			this.nodeConflict = new Aga.Controls.Tree.NodeControls.NodeTextBox();
			this.nodeElement = new Aga.Controls.Tree.NodeControls.NodeTextBox();
			this.nodeDocument = new Aga.Controls.Tree.NodeControls.NodeTextBox();
			this.nodeModule = new Aga.Controls.Tree.NodeControls.NodeTextBox();
			this.grid = new Zenranix.Modeler.Utility.Grids.Grid();
			this.SuspendLayout();
			// 
			// colConflict
			// 
			this.colConflict.Header = "Conflict";
			this.colConflict.SortOrder = System.Windows.Forms.SortOrder.None;
			this.colConflict.TooltipText = null;
			this.colConflict.Width = 350;
			// 
			// colElement
			// 
			this.colElement.Header = "Element";
			this.colElement.SortOrder = System.Windows.Forms.SortOrder.None;
			this.colElement.TooltipText = null;
			this.colElement.Width = 250;
			// 
			// colDocument
			// 
			this.colDocument.Header = "Document";
			this.colDocument.SortOrder = System.Windows.Forms.SortOrder.None;
			this.colDocument.TooltipText = null;
			this.colDocument.Width = 250;
			// 
			// colModule
			// 
			this.colModule.Header = "Module";
			this.colModule.SortOrder = System.Windows.Forms.SortOrder.None;
			this.colModule.TooltipText = null;
			this.colModule.Width = 150;
			// 
			// nodeConflict
			// 
			this.nodeConflict.DataPropertyName = "Conflict";
			this.nodeConflict.EditEnabled = false;
			this.nodeConflict.IncrementalSearchEnabled = true;
			this.nodeConflict.LeftMargin = 3;
			this.nodeConflict.ParentColumn = this.colConflict;
			// 
			// nodeElement
			// 
			this.nodeElement.DataPropertyName = "Element";
			this.nodeElement.EditEnabled = false;
			this.nodeElement.IncrementalSearchEnabled = true;
			this.nodeElement.LeftMargin = 3;
			this.nodeElement.ParentColumn = this.colElement;
			// 
			// nodeDocument
			// 
			this.nodeDocument.DataPropertyName = "Document";
			this.nodeDocument.EditEnabled = false;
			this.nodeDocument.IncrementalSearchEnabled = true;
			this.nodeDocument.LeftMargin = 3;
			this.nodeDocument.ParentColumn = this.colDocument;
			// 
			// nodeModule
			// 
			this.nodeModule.DataPropertyName = "Module";
			this.nodeModule.EditEnabled = false;
			this.nodeModule.IncrementalSearchEnabled = true;
			this.nodeModule.LeftMargin = 3;
			this.nodeModule.ParentColumn = this.colModule;
			// 
			// grid
			// 
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.Location = new System.Drawing.Point(0, 0);
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(480, 245);
			this.grid.TabIndex = 0;
			this.grid.SelectionChanged += new System.Action(this.grid_SelectionChanged);
			// 
			// ProjectStatusControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grid);
			this.Name = "ProjectStatusControl";
			this.Size = new System.Drawing.Size(480, 245);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
