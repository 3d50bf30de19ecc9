/*
 * Shows the stories of the open project's current sprint in a dockable tree with Refresh, Details
 * and "Show completed stories" buttons. When a versioned project opens, the control subscribes to
 * the project's SprintChanged event and draws the sprint. Otherwise it hides the panel and shows a
 * notice instead. Refresh fetches the current sprint in the background and stores it on the
 * project, so redrawing goes through the SprintChanged handler. Clicking a story's status icon
 * sends its next status to the server and updates the tree only if that call succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Utility;
using NLog;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Plugins;
using System.Windows.Threading;
using Result = Zenranix.Modeler.Utility.Result;
using Aga.Controls.Tree;

namespace Zenranix.Modeler.Sprintr
{
	public class StoriesControl : ModelerDockControl
	{
		#region Resources

		private readonly SprintrTreeModel treeModel;

		#endregion

		#region Constructors

		public StoriesControl()
		{
			InitializeComponent();

			// When the core is not initialized, construction stops after the designer setup and
			// treeModel stays null, so the members that use treeModel rely on this path having run
			// in full.
			if (!ModelerCore.IsInitalized)
			{
				return;
			}
			toolStrip.Renderer = new ToolStripProfessionalRenderer(CustomProfessionalColors.Instance);

			// The model starts with no sprint; ProjectOpened or a SprintChanged event supplies one
			// through UpdateUI.
			treeModel = new SprintrTreeModel(null);
			trvStories.Model = treeModel;
			// The toggle starts from the saved setting, and btnShowCompletedStories_Click writes
			// it back.
			btnShowCompletedStories.Checked = ModelerGui.Instance.Settings.ShowCompletedStories;
		}

		#endregion

		#region Properties

		public TreeViewAdv TrvStories
		{
			get { return trvStories; }
		}

		public ToolStrip ToolStrip
		{
			get { return toolStrip; }
		}

		#endregion

		#region Base class Overrides

		public override void Init(IDockControlContainer container)
		{
			base.Init(container);
			// Each registered plugin receives this control after the base init, so it can reach
			// TrvStories and ToolStrip.
			foreach (IStoriesControlPlugin plugin in PluginBase<StoriesControlPluginRegistry>.Instance.Plugins)
			{
				plugin.Init(this);
			}
		}

		protected override void ProjectOpened(IProject project)
		{
			base.ProjectOpened(project);

			// Only versioned projects subscribe and draw a sprint; other projects get the notice
			// label instead of the panel.
			if (project.IsVersioned)
			{
				project.SprintChanged += Project_SprintChanged;
				UpdateUI(project.Sprint);
				pnlAllControls.Visible = true;
				lblNoSprintr.Visible = false;
			}
			else
			{
				pnlAllControls.Visible = false;
				lblNoSprintr.Visible = true;
			}
		}

		protected override void ProjectClosed(IProject project)
		{
			base.ProjectClosed(project);
			// Unsubscribing also runs for unversioned projects, where it has no effect. Resetting
			// to NO_SPRINT restores the plain "Stories" titles.
			project.SprintChanged -= Project_SprintChanged;
			UpdateUI(Sprint.NO_SPRINT);
		}

		void Project_SprintChanged(Sprint sprint)
		{
			// The update goes through the main form's Execute rather than touching the controls
			// directly from the event.
			ModelerGui.Instance.MainForm.Execute(() => UpdateUI(sprint));
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// This is read fresh from the current project on every use, so a project must be open.
		/// </summary>
		private static String ProjectID
		{
			get { return RevLocationUtil.GetSprintrProject(ModelerGui.Instance.Project.RevLocation).ProjectID; }
		}

		private void btnRefresh_Click(object sender, EventArgs e)
		{
			RefreshStories();
		}

		private void trvStories_SelectionChanged(object sender, EventArgs e)
		{
			TreeNodeAdv selected = trvStories.SelectedNode;
			btnDetails.Enabled = (selected != null);
		}

		private void btnDetails_Click(object sender, EventArgs e)
		{
			ShowDetails(trvStories.SelectedNode);
		}

		private void trvStories_NodeMouseDoubleClick(object sender, TreeNodeAdvMouseEventArgs e)
		{
			ShowDetails(e.Node);
			e.Handled = true;
		}

		private static void ShowDetails(TreeNodeAdv node)
		{
			if (node != null)
			{
				StoryDetailsForm.Show((Story)node.Tag);
			}
		}

		private void trvStories_Resize(object sender, EventArgs e)
		{
			UpdateWidth();
		}

		private void UpdateWidth()
		{
			// The first column takes whatever width the other columns leave. For example, a
			// 500-pixel display with the 60-pixel status column gives the story column 440 pixels;
			// a result of zero or less leaves it unchanged.
			int width = trvStories.DisplayRectangle.Width - trvStories.Columns.Skip(1).Sum(c => c.Width);
			if (width > 0)
			{
				trvStories.Columns[0].Width = width;
			}
		}

		private void trvStories_NodeMouseClick(object sender, TreeNodeAdvMouseEventArgs e)
		{
			if (e.Node == null)
				return;

			Story story = (Story)e.Node.Tag;
			// Only a click on the status icon changes the status; marking the event handled stops
			// further processing of that click.
			if (e.Control == nodeStatusIcon)
			{
				UpdateStatus(story);
				e.Handled = true;
			}
		}

		private void UpdateStatus(Story story)
		{
			StoryStatus nextStatus = story.NextStatus();
			Result result = Dialogs.ProgressDo("Updating story status...", () => ModelerGui.Instance.SprintrConnector.SetStoryStatus(ProjectID, story.ID, nextStatus));
			// On an error the method returns here and the local story keeps its old status, so the
			// tree matches the server.
			if (ResultUtil.ShowErrorDialog(result))
			{
				return;
			}
			story.RecursivelyUpdateStatus(nextStatus);
			treeModel.RefreshContents();
		}

		#endregion

		#region Private methods

		private void UpdateDockTexts(String tabText = "", String titleText = "")
		{
			// An empty argument falls back to the default "Stories" text.
			DockControlContainer.SetDockTabText(this, "" == tabText ? "Stories" : tabText);
			DockControlContainer.SetDockTitle(this, "" == titleText ? "Stories" : titleText);
		}

		private void RefreshStories()
		{
			if (!ModelerGui.Instance.MxIDConnector.EnsureSignedIn(false))
			{
				return;
			}

			IProject project = ModelerGui.Instance.Project;
			if (project == null || !RevLocationUtil.IsSprintrProject(project.RevLocation))
			{
				return;
			}
			// The panel stays disabled with "Loading..." shown until the background call ends.
			// Both the result handler and the error callback re-enable it first, and errors are
			// then rethrown.
			DisenableControls(false);
			BackgroundUtil.Do(
				() => ModelerGui.Instance.SprintrConnector.GetCurrentSprint(ProjectID),
				HandleSprintRetrieved,
				e => { DisenableControls(true); throw e; });
		}

		private void HandleSprintRetrieved(Result<Sprint> sprintResult)
		{
			DisenableControls(true);
			if (sprintResult.ShowErrorDialog())
			{
				return;
			}

			// The sprint is not drawn here; the SprintChanged subscription made in ProjectOpened
			// redraws the tree.
			ModelerGui.Instance.Project.Sprint = sprintResult.Value;
		}

		private void DisenableControls(bool enable)
		{
			pnlAllControls.Enabled = enable;
			lblLoading.Visible = !enable;
		}

		private void UpdateUI(Sprint sprint)
		{
			treeModel.SetSprint(sprint);
			if (sprint == Sprint.NO_SPRINT)
			{
				UpdateDockTexts();
			}
			else
			{
				// For example, a sprint with 3 stories gives the tab text "Stories (3)".
				UpdateDockTexts("Stories (" + sprint.Stories.Count + ")", "Stories of sprint '" + sprint.Title + "' due " + sprint.DueDate.ToShortDateString());
			}
			UpdateWidth();
		}

		#endregion

		private void trvStories_MouseMove(object sender, MouseEventArgs e)
		{
			NodeControlInfo ni = trvStories.GetNodeControlInfoAt(e.Location) ;
			TreeNodeAdv node = trvStories.GetNodeAt(e.Location);

			// The hand cursor marks the clickable status icon. Elsewhere, the first plugin that
			// returns a non-null cursor wins.
			if (ni.Control == nodeStatusIcon)
			{
				trvStories.Cursor = Cursors.Hand;
			}
			else
			{
				trvStories.Cursor = Cursors.Default;
				foreach (IStoriesControlPlugin plugin in PluginBase<StoriesControlPluginRegistry>.Instance.Plugins)
				{
					Cursor desiredCursor = plugin.GetDesiredCursor(node, ni);
					if (desiredCursor != null)
					{
						trvStories.Cursor = desiredCursor;
						break;
					}
				}
				
			}
		}

		private void trvStories_MouseLeave(object sender, EventArgs e)
		{
			trvStories.Cursor = Cursors.Default;
		}

		private void btnShowCompletedStories_Click(object sender, EventArgs e)
		{
			// The setting is saved before refetching, but RefreshStories may return early, for
			// example when not signed in, leaving the tree unchanged.
			ModelerGui.Instance.Settings.ShowCompletedStories = btnShowCompletedStories.Checked;
			RefreshStories();
		}

		#region Managed by Designer

		// ReSharper disable InconsistentNaming

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.toolStrip = new Zenranix.Modeler.Utility.ToolStripEx();
			this.btnRefresh = new System.Windows.Forms.ToolStripButton();
			this.btnDetails = new System.Windows.Forms.ToolStripButton();
			this.lblLoading = new System.Windows.Forms.ToolStripLabel();
			this.btnShowCompletedStories = new System.Windows.Forms.ToolStripButton();
			this.trvStories = new Aga.Controls.Tree.TreeViewAdv();
			this.colStory = new Aga.Controls.Tree.TreeColumn();
			this.colStatus = new Aga.Controls.Tree.TreeColumn();
			this.nodeStoryIcon = new Aga.Controls.Tree.NodeControls.NodeIcon();
			this.nodeStoryCaption = new Aga.Controls.Tree.NodeControls.NodeTextBox();
			this.nodeStatusIcon = new Aga.Controls.Tree.NodeControls.NodeIcon();
			this.pnlAllControls = new System.Windows.Forms.Panel();
			this.lblNoSprintr = new System.Windows.Forms.Label();
			this.toolStrip.SuspendLayout();
			this.pnlAllControls.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem []
			{
				this.btnRefresh,
				this.btnDetails,
				this.lblLoading,
				this.btnShowCompletedStories
			});
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new System.Drawing.Size(631, 25);
			this.toolStrip.TabIndex = 0;
			this.toolStrip.Text = "Check Now";
			// 
			// btnRefresh
			// 
			this.btnRefresh.Image = global::Zenranix.Modeler.Properties.Resources.Refresh;
			this.btnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new System.Drawing.Size(66, 22);
			this.btnRefresh.Text = "Refresh";
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			// 
			// btnDetails
			// 
			this.btnDetails.Enabled = false;
			this.btnDetails.Image = global::Zenranix.Modeler.Properties.Resources.zoom;
			this.btnDetails.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnDetails.Name = "btnDetails";
			this.btnDetails.Size = new System.Drawing.Size(62, 22);
			this.btnDetails.Text = "Details";
			this.btnDetails.Click += new System.EventHandler(this.btnDetails_Click);
			// 
			// lblLoading
			// 
			this.lblLoading.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.lblLoading.Name = "lblLoading";
			this.lblLoading.Size = new System.Drawing.Size(59, 22);
			this.lblLoading.Text = "Loading...";
			this.lblLoading.Visible = false;
			// 
			// btnShowCompletedStories
			// 
			this.btnShowCompletedStories.CheckOnClick = true;
			this.btnShowCompletedStories.Image = global::Zenranix.Modeler.Properties.Resources.check;
			this.btnShowCompletedStories.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnShowCompletedStories.Name = "btnShowCompletedStories";
			this.btnShowCompletedStories.Size = new System.Drawing.Size(153, 22);
			this.btnShowCompletedStories.Text = "Show completed stories";
			this.btnShowCompletedStories.Click += new System.EventHandler(this.btnShowCompletedStories_Click);
			// 
			// trvStories
			// 
			this.trvStories.BackColor = System.Drawing.SystemColors.Window;
			this.trvStories.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.trvStories.Columns.Add(this.colStory);
			this.trvStories.Columns.Add(this.colStatus);
			this.trvStories.DefaultToolTipProvider = null;
			this.trvStories.Dock = System.Windows.Forms.DockStyle.Fill;
			this.trvStories.DragDropMarkColor = System.Drawing.Color.Black;
			this.trvStories.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.trvStories.LineColor = System.Drawing.SystemColors.ControlDark;
			this.trvStories.Location = new System.Drawing.Point(0, 25);
			this.trvStories.Model = null;
			this.trvStories.Name = "trvStories";
			this.trvStories.NodeControls.Add(this.nodeStoryIcon);
			this.trvStories.NodeControls.Add(this.nodeStoryCaption);
			this.trvStories.NodeControls.Add(this.nodeStatusIcon);
			this.trvStories.RowHeight = 18;
			this.trvStories.SelectedNode = null;
			this.trvStories.ShowNodeToolTips = true;
			this.trvStories.Size = new System.Drawing.Size(631, 238);
			this.trvStories.TabIndex = 1;
			this.trvStories.Text = "treeViewAdv1";
			this.trvStories.UseColumns = true;
			this.trvStories.NodeMouseClick += new System.EventHandler<Aga.Controls.Tree.TreeNodeAdvMouseEventArgs>(this.trvStories_NodeMouseClick);
			this.trvStories.NodeMouseDoubleClick += new System.EventHandler<Aga.Controls.Tree.TreeNodeAdvMouseEventArgs>(this.trvStories_NodeMouseDoubleClick);
			this.trvStories.SelectionChanged += new System.EventHandler(this.trvStories_SelectionChanged);
			this.trvStories.MouseLeave += new System.EventHandler(this.trvStories_MouseLeave);
			this.trvStories.MouseMove += new System.Windows.Forms.MouseEventHandler(this.trvStories_MouseMove);
			this.trvStories.Resize += new System.EventHandler(this.trvStories_Resize);
			// 
			// colStory
			// 
			this.colStory.Header = "Story";
			this.colStory.SortOrder = System.Windows.Forms.SortOrder.None;
			this.colStory.TooltipText = null;
			this.colStory.Width = 400;
			// 
			// colStatus
			// 
			this.colStatus.Header = "Status";
			this.colStatus.SortOrder = System.Windows.Forms.SortOrder.None;
			this.colStatus.TooltipText = null;
			this.colStatus.Width = 60;
			// 
			// nodeStoryIcon
			// 
			this.nodeStoryIcon.DataPropertyName = "NodeStoryIcon";
			this.nodeStoryIcon.LeftMargin = 1;
			this.nodeStoryIcon.ParentColumn = this.colStory;
			// 
			// nodeStoryCaption
			// 
			this.nodeStoryCaption.DataPropertyName = "NodeStoryCaption";
			this.nodeStoryCaption.EditEnabled = false;
			this.nodeStoryCaption.IncrementalSearchEnabled = true;
			this.nodeStoryCaption.LeftMargin = 3;
			this.nodeStoryCaption.ParentColumn = this.colStory;
			this.nodeStoryCaption.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			// 
			// nodeStatusIcon
			// 
			this.nodeStatusIcon.DataPropertyName = "NodeStatusIcon";
			this.nodeStatusIcon.LeftMargin = 1;
			this.nodeStatusIcon.ParentColumn = this.colStatus;
			// 
			// pnlAllControls
			// 
			this.pnlAllControls.Controls.Add(this.trvStories);
			this.pnlAllControls.Controls.Add(this.toolStrip);
			this.pnlAllControls.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlAllControls.Location = new System.Drawing.Point(0, 0);
			this.pnlAllControls.Name = "pnlAllControls";
			this.pnlAllControls.Size = new System.Drawing.Size(631, 263);
			this.pnlAllControls.TabIndex = 2;
			// 
			// lblNoSprintr
			// 
			this.lblNoSprintr.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblNoSprintr.Location = new System.Drawing.Point(0, 20);
			this.lblNoSprintr.Name = "lblNoSprintr";
			this.lblNoSprintr.Size = new System.Drawing.Size(631, 13);
			this.lblNoSprintr.TabIndex = 0;
			this.lblNoSprintr.Text = "This is not a Team Server project. Use menu \'Team > Upload to Team Server\' to start" +
				" using the Team Server.";
			this.lblNoSprintr.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// StoriesControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblNoSprintr);
			this.Controls.Add(this.pnlAllControls);
			this.Name = "StoriesControl";
			this.Size = new System.Drawing.Size(631, 263);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.pnlAllControls.ResumeLayout(false);
			this.pnlAllControls.PerformLayout();
			this.ResumeLayout(false);
		}

		private IContainer components;
		private ToolStripEx toolStrip;
		private ToolStripButton btnRefresh;
		private TreeViewAdv trvStories;
		private TreeColumn colStory;
		private Aga.Controls.Tree.NodeControls.NodeTextBox nodeStoryCaption;
		private Aga.Controls.Tree.NodeControls.NodeIcon nodeStatusIcon;
		private ToolStripButton btnDetails;
		private TreeColumn colStatus;
		private Aga.Controls.Tree.NodeControls.NodeIcon nodeStoryIcon;
		private Panel pnlAllControls;
		private Label lblNoSprintr;

		private ToolStripLabel lblLoading;
		private ToolStripButton btnShowCompletedStories;
		#endregion
	}
}
