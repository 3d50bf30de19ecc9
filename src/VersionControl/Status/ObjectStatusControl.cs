/*
 * Shows a property-by-property comparison for one version-control document item in a grid, with
 * gray or black text for each value. Init switches the shared status view to object level, stores
 * the item and mode, picks column captions and sets the breadcrumb, and only then defines the grid
 * columns, since the column setup reads those fields. HandleSomethingChanged refreshes the same
 * fields and rebuilds the grid. ProjectClosed clears Item so that the rows come out empty.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using Zenranix.Modeler.Utility.Grids;

namespace Zenranix.Modeler.VersionControl.Status
{
	public class ObjectStatusControl : UserControl
	{
		private DocumentStatusMode mode;

		private string baseCaption;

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

		internal DocumentStatusItem Item { get; private set; }

		/// <summary>
		/// Every access reads the shared Instance, so this control holds no reference of its own.
		/// </summary>
		private static RevStatusControl RevStatusControl { get { return RevStatusControl.Instance; } }

		public ObjectStatusControl()
		{
			InitializeComponent();
		}

		internal void Init(DocumentStatusItem _item, DocumentStatusMode _mode)
		{
			RevStatusControl.Activate(StatusLevel.Object);
			InitData(_item, _mode);
			InitGrid();
		}

		private void InitData(DocumentStatusItem _item, DocumentStatusMode _mode)
		{
			Item = _item;
			mode = _mode;
			var project = ModelerGui.Instance.Project;
			// A merge conflict labels the two sides "Merge start"/"Merge end"; any other conflict
			// type uses "Original"/"Theirs".
			if (project.RevStatusCache.ConflictType == ConflictType.Merge)
			{
				baseCaption = "Merge start";
				headCaption = "Merge end";
			}
			else
			{
				baseCaption = "Original";
				headCaption = "Theirs";
			}

			// The breadcrumb flag is true only in Conflicts mode.
			if (mode == DocumentStatusMode.Conflicts)
			{
				RevStatusControl.SetObjectBreadCrumb(Item.Object.GetSummary(false), true);
			}
			else
				RevStatusControl.SetObjectBreadCrumb(Item.Object.GetSummary(false), false);
		}

		private void InitGrid()
		{

			// The row source is re-read through Item, so a null Item gives an empty list instead
			// of failing.
			grid.Init<ObjectStatusItem>(() => Item == null ? new List<ObjectStatusItem>() : Item.ObjectStatusItems,
				config =>
				{
					config.FullRowSelect = false;
					config.ShowToolbar = false;

					config.AddTextColumn("Property", 10, r => r.PropertyName)
						.WrapContents(true);

					config.AddTextColumn(baseCaption, 10, r => r.BaseValue)
						.WrapContents(true)
						.ForeColor(r => Color.Gray);

					if (mode == DocumentStatusMode.Conflicts)
					{
						// Item is dereferenced here, so Init needs a non-null item in Conflicts mode;
						// each side's column appears only when that side is Modified.
						if (Item.HeadStatus == DocumentStatusKind.Modified)
						{
							config.AddTextColumn(headCaption, 10, r => r.HeadValue)
								.WrapContents(true)
								.ForeColor(r => (r.BaseValue == r.HeadValue) ? Color.Gray : Color.Black);
						}
						if (Item.MineStatus == DocumentStatusKind.Modified)
						{
							config.AddTextColumn("Mine", 10, r => r.MineValue)
								.WrapContents(true)
								.ForeColor(r => (r.BaseValue == r.MineValue) ? Color.Gray : Color.Black);
						}
					}
					// Head and Mine both show NewValue and differ only in caption.
					if (mode == DocumentStatusMode.Head)
					{
						config.AddTextColumn(headCaption, 10, r => r.NewValue)
							.WrapContents(true)
							.ForeColor(r => (r.BaseValue == r.NewValue) ? Color.Gray : Color.Black);
					}
					if (mode == DocumentStatusMode.Mine)
					{
						config.AddTextColumn("Mine", 10, r => r.NewValue)
							.WrapContents(true)
							.ForeColor(r => (r.BaseValue == r.NewValue) ? Color.Gray : Color.Black);
					}
				});
		}

		public void ProjectClosed()
		{
			Item = null;
			grid.Rebuild();
		}

		/// <summary>
		/// InitGrid is not run again here, so the grid is rebuilt on the new item without
		/// redefining its columns.
		/// </summary>
		internal void HandleSomethingChanged(DocumentStatusItem _item, DocumentStatusMode _mode)
		{
			InitData(_item, _mode);
			grid.Rebuild();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The grid is docked to fill the whole control.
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
			// 
			// ObjectStatusControl
			// 
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(grid);
			Name = "ObjectStatusControl";
			Size = new Size(886, 277);
			ResumeLayout(false);
		}
	}
}
