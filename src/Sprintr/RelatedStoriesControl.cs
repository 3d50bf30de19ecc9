using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.Sprintr
{
	/// <summary>
	/// A control listing stories from Sprintr that are related to the current model.
	/// </summary>
	public partial class RelatedStoriesControl : UserControl
	{
		private readonly SprintrTreeModel treeModel;

		private static string ProjectID
		{
			get { return RevLocationUtil.GetSprintrProject(ModelerGui.Instance.Project.RevLocation).ProjectID; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RelatedStoriesControl"/> class.
		/// </summary>
		public RelatedStoriesControl()
		{
			treeModel = new SprintrTreeModel(ModelerGui.Instance.Project.Sprint);
			InitializeComponent();

			toolStrip.Renderer = new ToolStripProfessionalRenderer(CustomProfessionalColors.Instance);

			trvStories.Model = treeModel;
		}

		private void btnRefresh_Click(object sender, EventArgs e)
		{
			var project = ModelerGui.Instance.Project;

			// Without a Sprintr-linked project, the refresh does nothing.
			if (project == null || !RevLocationUtil.IsSprintrProject(project.RevLocation))
			{
				return;
			}

			// Checks are collected by story ID from the current sprint, because the refreshed
			// sprint brings new story objects and the checks are copied onto them by matching ID.
			var checkedStoryIDs = project.Sprint.GetAllStories()
				.FindAll(s => s.NodeChecked)
				.ConvertAll(s => s.ID);
			
			var result = Dialogs.ProgressDo("Retrieving stories of current sprint...", () => ModelerGui.Instance.SprintrConnector.GetCurrentSprint(ProjectID));
			// On failure nothing is replaced, so the old sprint and its checks stay shown.
			if (result.ShowErrorDialog()) return;

			var newSprint = result.Value;
			newSprint.GetAllStories().ForEach(s =>
			{
				if (checkedStoryIDs.Contains(s.ID))
				{
					s.NodeChecked = true;
				}
			});

			treeModel.SetSprint(newSprint);

			ModelerGui.Instance.Project.Sprint = result.Value;

			UpdateWidth();
		}

		private void trvStories_Resize(object sender, EventArgs e)
		{
			UpdateWidth();
		}

		private void UpdateWidth()
		{
			int statusColWidth = trvStories.Columns[1].Width;
			int newWidth = trvStories.DisplayRectangle.Width - statusColWidth;
			// If the tree is narrower than the status column, the story column keeps its old width
			// rather than getting zero or less.
			if (newWidth > 0) trvStories.Columns[0].Width = newWidth;
		}
	}

	/// <summary>
	/// TreeModel for the related stories tree.
	/// </summary>
	public class SprintrTreeModel : TreeModelBase
	{
		private Sprint sprint;

		/// <summary>
		/// Initializes a new instance of the <see cref="SprintrTreeModel"/> class.
		/// </summary>
		/// <param name="sprint">The sprint.</param>
		public SprintrTreeModel(Sprint sprint)
		{
			this.sprint = sprint;
		}

		/// <summary>
		/// Gets the children.
		/// </summary>
		/// <param name="treePath">The tree path.</param>
		/// <returns></returns>
		public override System.Collections.IEnumerable GetChildren(TreePath treePath)
		{
			if (treePath.IsEmpty())
			{
				// The completed filter applies only to top-level stories, and the setting is read
				// on every call, so a change shows only after RefreshContents.
				return sprint == null
					? new List<Story>()
					: ModelerGui.Instance.Settings.ShowCompletedStories
					  ? sprint.Stories
					  : sprint.Stories.Where(s => s.Status != StoryStatus.Done);
			}

			return ((Story)treePath.LastNode).Stories;
		}

		/// <summary>
		/// Determines whether the specified tree path is leaf.
		/// </summary>
		/// <param name="treePath">The tree path.</param>
		/// <returns></returns>
		public override bool IsLeaf(TreePath treePath)
		{
			// The root is never a leaf, even when the sprint is null or empty.
			if (treePath.IsEmpty()) return false;
			return ((Story)treePath.LastNode).Stories.Count == 0;
		}

		/// <summary>
		/// Called to set a new sprint.
		/// </summary>
		/// <param name="newSprint">The new Sprint.</param>
		public void SetSprint(Sprint newSprint)
		{
			sprint = newSprint;
			RefreshContents();
		}


		/// <summary>
		/// Refreshes the contents of the tree.
		/// </summary>
		public void RefreshContents()
		{
			OnStructureChanged(new TreePathEventArgs());
		}
	}
}
