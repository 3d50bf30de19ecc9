/*
 * Hosts the version-control changes panel, which switches between project, document and object
 * status views using a breadcrumb bar and a toolbar. When a versioned project opens, the panel
 * subscribes to the status cache's change event, rebuilds the project grid and shows the project
 * level. An unversioned project gets only an explanatory label. Activate is the one place that
 * changes level: it sets which child view is visible and which breadcrumb parts are clickable,
 * then refreshes the toolbar and task menu.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.VersionControl.Status
{
	public partial class RevStatusControl : ModelerDockControl
	{
		public DocumentStatusControl DocumentStatusControl { get { return documentStatusControl; } }
		public ObjectStatusControl ObjectStatusControl { get { return objectStatusControl; } }
		/// <summary>
		/// Reassigned by each constructor call, so it refers to the most recently created panel.
		/// </summary>
		public static RevStatusControl Instance { get; private set; }

		public RevStatusControl()
		{
			Instance = this;
			InitializeComponent();
			InitShowMenu();
			ActiveLevel = StatusLevel.Project;
			toolStrip.Renderer = new ToolStripProfessionalRenderer(CustomProfessionalColors.Instance);
		}

		private void InitShowMenu()
		{
			// Each inner list becomes one menu item; both conflict kinds share one item, so
			// checking it covers the two together.
			var kinds = new List<IList<ProjectStatusKind>> {
				ObjectUtil.Singleton(ProjectStatusKind.Added),
				ListUtil.New(ProjectStatusKind.ContentsConflicted, ProjectStatusKind.TreeConflicted),
				ObjectUtil.Singleton(ProjectStatusKind.Deleted),
				ObjectUtil.Singleton(ProjectStatusKind.Modified),
				ObjectUtil.Singleton(ProjectStatusKind.Moved),
			};
			filterMenu.Init(kinds.Select(GetShowMenuItem).ToList());
			// Only the project grid uses this filter, so the grid is not rebuilt while another
			// level is showing.
			filterMenu.OnCheckedChanged += () =>
			{
				if (projectStatusControl.IsActive)
				{
					projectStatusControl.InitGrid();
				}
			};
		}

		/// <summary>
		/// Caption and icon come from the first kind only, with the icon drawn 2 pixels from the
		/// left of a 16x16 bitmap; Tag keeps the whole group, e.g. both conflict kinds.
		/// </summary>
		static ToolStripMenuItem GetShowMenuItem(IEnumerable<ProjectStatusKind> items)
		{
			var first = items.First();
			var image = new Bitmap(16,16);
			var graphics = Graphics.FromImage(image);
			graphics.DrawImage(RevUtil.GetIcon(first), 2, 0);
			var result = new ToolStripMenuItem(EnumUtil.GetCaption(first), image)
			{
				Tag = items
			};
			return result;
		}

		public override void Init(IDockControlContainer container)
		{
			base.Init(container);
			projectStatusControl.InitGrid();
		}

		protected override void ProjectOpened(IProject project)
		{
			if (project.IsVersioned)
			{
				// Cache changes are handled through the main form's Execute, which refreshes the
				// project grid and the count in the tab text.
				project.RevStatusCache.SomethingChanged += () => ModelerGui.Instance.MainForm.Execute(SomethingChanged);
				pnlAllControls.Visible = true;
				lblNoVersionControl.Visible = false;

				projectStatusControl.Rebuild();
				Activate(StatusLevel.Project);
				UpdateTabText();
			}
			else
			{
				pnlAllControls.Visible = false;
				lblNoVersionControl.Visible = true;
			}
		}

		private void SomethingChanged()
		{
			projectStatusControl.HandleSomethingChanged();
			UpdateTabText();
		}

		protected override void ProjectClosed(IProject project)
		{
			projectStatusControl.Rebuild();
			documentStatusControl.ProjectClosed();
			objectStatusControl.ProjectClosed();
			UpdateTabText();
			// The task entries came from a row of the closed project, so they are dropped.
			btnTasks.DropDownItems.Clear();
		}

		internal ToolStripButton BtnGoTo { get { return btnGoTo; } }
		internal ToolStripButton BtnConflicts { get { return btnConflicts; } }
		internal ToolStripButton BtnMyChanges { get { return btnMyChanges; } }
		internal ToolStripButton BtnTheirChanges { get { return btnTheirChanges; } }

		internal StatusLevel ActiveLevel { get; private set; }

		internal void Activate(StatusLevel level)
		{
			// Mono's LinkLabel fails when it loses the focus after its link area changed.
			if (lnkProject.Focused || lnkDocument.Focused)
				toolStrip.Focus();
			ActiveLevel = level;
			switch (level)
			{
				case StatusLevel.Project:
					projectStatusControl.Visible = true;
					documentStatusControl.Visible = objectStatusControl.Visible = false;
					lblDocumentSeparator.Visible = lnkDocument.Visible = lblObjectSeparator.Visible = lblObject.Visible = false;
					// A zero-length LinkArea makes the current level's crumb plain text; higher
					// levels get a link over their whole text, e.g. LinkArea(0, 7) for "Project".
					lnkProject.LinkArea = new LinkArea(0, 0);
					projectStatusControl.DisenableGoToButton();
					break;

				case StatusLevel.Document:
					documentStatusControl.Visible = true;
					projectStatusControl.Visible = objectStatusControl.Visible = false;
					lblDocumentSeparator.Visible = lnkDocument.Visible = true;
					lblObjectSeparator.Visible = lblObject.Visible = false;
					lnkProject.LinkArea = new LinkArea(0, lnkProject.Text.Length);
					lnkDocument.LinkArea = new LinkArea(0, 0);
					documentStatusControl.DisenableGoToButton();
					break;

				case StatusLevel.Object:
					objectStatusControl.Visible = true;
					projectStatusControl.Visible = documentStatusControl.Visible = false;
					lblDocumentSeparator.Visible = lnkDocument.Visible = lblObjectSeparator.Visible = lblObject.Visible = true;
					lnkProject.LinkArea = new LinkArea(0, lnkProject.Text.Length);
					lnkDocument.LinkArea = new LinkArea(0, lnkDocument.Text.Length);
					// No child control handles Go to at object level, so the button is simply
					// turned off.
					btnGoTo.Enabled = false;
					break;
			}
			UpdateTaskBar();
			DisenableTaskMenu();
		}

		internal void UpdateTaskBar()
		{
			// The Show buttons appear only for a conflicted document view; the kind filter appears
			// only at project level.
			var show = documentStatusControl.IsActive && documentStatusControl.IsConflict;
			lblShow.Visible = btnConflicts.Visible = btnMyChanges.Visible = btnTheirChanges.Visible = show;
			filterMenu.Visible = projectStatusControl.IsActive;
		}

		private void UpdateTabText()
		{
			var project = ModelerGui.Instance.Project;
			if (project == null || !project.IsVersioned)
			{
				DockControlContainer.SetDockTabText(this, "Changes");
			}
			else
			{
				// The tab shows the number of cached status items, e.g. "Changes (3)" for three
				// entries.
				DockControlContainer.SetDockTabText(this, string.Format("Changes ({0})", project.RevStatusCache.Items.Count));
			}
		}

		private void btnGoTo_Click(Object sender, EventArgs e)
		{
			// At object level neither check is true, so the click does nothing.
			if (projectStatusControl.IsActive) projectStatusControl.GoTo();
			if (documentStatusControl.IsActive) documentStatusControl.GoTo();
		}

		internal void DisenableTaskMenu()
		{
			// Tasks exist only for a selected row in the active project grid.
			var item = projectStatusControl.IsActive
				? projectStatusControl.GetSelectedRow()
				: null;
			if (item == null)
			{
				// Returning before Clear leaves the old entries in place, but the button is
				// disabled, so they cannot be reached.
				btnTasks.Enabled = false;
				return;
			}
			var ss = item.GetTasks();
			
			btnTasks.DropDownItems.Clear();
			btnTasks.DropDownItems.AddRange(ss.ToArray());
			// The menu is rebuilt from the row's tasks on every call and stays disabled when the
			// row has none.
			btnTasks.Enabled = ss.Any();
		}

		private void btnUpdate_Click(Object sender, EventArgs e)
		{
			RevUpdater.Update(ModelerGui.Instance.Project);
		}

		private void btnCommit_Click(Object sender, EventArgs e)
		{
			new RevCommitter(ModelerGui.Instance.Project, false, "").Commit();
		}

		private void btnHistory_Click(Object sender, EventArgs e)
		{
			new RevHistoryForm().Show(null);
		}

		private void btnMode_Click(Object sender, EventArgs e)
		{
			// The three buttons act as a radio group: only the clicked one stays checked, then the
			// document grid reloads for the new mode.
			btnConflicts.Checked = sender == btnConflicts;
			btnMyChanges.Checked = sender == btnMyChanges;
			btnTheirChanges.Checked = sender == btnTheirChanges;
			documentStatusControl.InitGrid();
		}

		public void SetDocumentBreadCrumb(string text, bool isConflict)
		{
			lnkDocument.Text = text;
			// Red marks a conflicted document; anything else resets to black.
			lnkDocument.ForeColor = isConflict ? Color.Red : Color.Black;
		}

		public void SetObjectBreadCrumb(string text, bool isConflict)
		{
			lblObject.Text = text;
			lblObject.ForeColor = isConflict ? Color.Red : Color.Black;
		}

		private void lnkDocument_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Activate(StatusLevel.Document);
		}

		private void lnkProject_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Activate(StatusLevel.Project);
		}
	}
}
