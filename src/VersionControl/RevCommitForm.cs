/*
 * Commit dialog: gathers a commit message and optional related stories, and shows model changes
 * and changes on disk in tabs. The constructor clears NodeChecked on every sprint story, so
 * RelatedStories returns only stories checked in this dialog. It also tells the disk part whether
 * model changes exist. ShowDialog runs the form. BeforeCommit rejects a blank message and records
 * the message in the recent-messages setting, and cancelling records it as well.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.VersionControl.Status;
using Zenranix.Modeler.Common;

namespace Zenranix.Modeler.VersionControl
{
	public class RevCommitForm : FormObject
	{
		private const int MAXIMUM_RECENT_COMMIT_MESSAGES = 20;

		public string Message { get; private set; }
		private readonly List<ModelChange> modelChanges;
		private readonly RevChangesOnDiskFormPart changesOnDiskFormPart;

		public RevCommitForm(CommitState state)
		{
			modelChanges = state.Metadata.ModelChanges;
			changesOnDiskFormPart = new RevChangesOnDiskFormPart(state.Statuses, modelChanges.Count > 0);
			state.Project.Sprint.GetAllStories().ForEach(s => s.NodeChecked = false);
			Message = "";
		}

		/// <summary>
		/// Converts each checked story of the current project's sprint into a RelatedStory carrying
		/// its ID and title.
		/// </summary>
		public IEnumerable<RelatedStory> RelatedStories
		{
			get
			{
				return
					ModelerGui.Instance.Project.Sprint.GetAllStories().FindAll(s => s.NodeChecked).ConvertAll(s =>
					                                                                                          new RelatedStory
					                                                                                          	{
					                                                                                          		ID = s.ID,
					                                                                                          		Title = s.Title
					                                                                                          	});
			}
		}

		public override void CollectControls(FormSpec form)
		{
			var g = form.AddTable(0);
			var revLocation = ModelerGui.Instance.Project.RevLocation;
			g.AddColumn(20, true).AddFormControl("BranchImage",
			                         new ImageEditController()).Get(() => revLocation.Line.GetIcon()).ShowLabel(false);
			g.AddColumn(1, false)
				.AddLabel(revLocation.Line.Caption + " of " + revLocation.Repository.Caption, fontStyle: FontStyle.Regular);

			var commitMessagePart = form.AddGroupBox("Message");

			// The two header rows are always the first items, and the combo always displays item
			// 0. Picking a real message appends it to Message rather than replacing it, so "Fix"
			// plus "typo" gives "Fixtypo".
			var recentMessageItems = new List<RecentMessageItem>
			{
				new RecentMessageItem("Recent messages", true),
				new RecentMessageItem("----------------", true)
			};
			recentMessageItems.AddRange(ModelerGui.Instance.Settings.RecentCommitMessages.Select(message => new RecentMessageItem(message, false)));
			commitMessagePart.AddComboBox("Recent messages", recentMessageItems, i => i.Message).Get(() => recentMessageItems[0])
				.Set((RecentMessageItem v) =>
					{
						if (!v.IsFakeItem)
							Message += v.Message;
					}).ShowLabel(false);

			commitMessagePart.AddMultilineTextBox("Message", 7).Get(() => Message)
				.Set(v => Message = v).ShowLabel(false).Focused(true);

			var g2 = form.AddTabControl();

			// The related-stories tab appears only for Team Server locations.
			if (RevLocationUtil.IsSprintrProject(revLocation))
			{
				g2.AddTabPage("Related stories").AddFormControl("Related stories",
				                                                new RevStoriesEditController()).Get(() => true).ShowLabel(
				                                                	false).Resizable();
			}

			if (modelChanges.Count > 0)
			{
				var g3 = g2.AddTabPage("Changes in model");
				g3.AddGrid("Changes in model", () => modelChanges, config => InitModelChangesGrid(config, false)).Resizable();
			}

			// Uses the disk part's filtering, so a lone .mpr change next to model changes adds no
			// tab.
			if (changesOnDiskFormPart.HasChanges)
			{
				changesOnDiskFormPart.CollectControls(g2.AddTabPage("Changes on disk"));
			}
		}

		internal static void InitModelChangesGrid(GridConfig<ModelChange> config, bool showGotoButton)
		{
			config.AddImageColumn("", 20, mc => mc.GetStatusIcon()).FixedWidth();
			config.AddTextColumn("Status", 80, mc => mc.Status).FixedWidth();
			config.AddTextColumn("Item", 10, mc => mc.GetUnitDescription());
			config.AddTextColumn("Module", 10, mc => mc.Module);

			if (showGotoButton)
			{
				config.AddToolEditButton(GoToUnit, "Edit").Caption("Go to").Image(Resources.form_jump); 
			}			
		}

		/// <summary>
		/// Does nothing without a project or when the change's UnitID is not in the unit
		/// dictionary.
		/// </summary>
		private static void GoToUnit(ModelChange modelChange)
		{
			var project = ModelerGui.Instance.Project;
			if (project == null)
				return;

			var units = RevUtil.BuildUnitDictionary(project);
			if (units.ContainsKey(modelChange.UnitID))
			{
				var unit = units[modelChange.UnitID];
				// Only a Modified change on a document opens the document itself. Any other
				// status, or a unit that is not a document, navigates to the unit's project
				// location.
				if(modelChange.Status == "Modified" && unit is IDocument)
				{
					var documentLocation = new DocumentLocation((IDocument)unit, "");
					documentLocation.GoTo();
				}
				else
				{
					var projectLocation = new ProjectLocation(unit);
					projectLocation.GoTo();
				}
			}
		}

		public override bool BeforeCommit()
		{
			// Whitespace-only messages count as empty and keep the dialog open.
			if (Message.Trim() == "")
			{
				Dialogs.Error("Please enter a descriptive commit message.");
				return false;
			}
			AddRecentMessage(Message);
			return true;
		}

		public bool ShowDialog()
		{
			var config = new PropertiesFormConfig
			             	{
			             		CancelAction = OnCancel,
			             		HelpPageName = "Commit+Dialog"
			             	};
			using (var form = new FormsForm("Commit", this, config))
			{
				return form.ShowDialog() == System.Windows.Forms.DialogResult.OK;
			}
		}

		private void OnCancel()
		{
			AddRecentMessage(Message);
		}

		/// <summary>
		/// Keeps the list most-recent-first, without duplicates and capped at 20. For example,
		/// re-entering a message already at position 5 moves it to 0. A 21st new message pushes the
		/// oldest one off the end.
		/// </summary>
		private static void AddRecentMessage(String message)
		{
			message = message.Trim();
			if (message == "")
				return;
			var messages = ModelerGui.Instance.Settings.RecentCommitMessages;
			messages.Remove(message);
			messages.Insert(0, message);
			while (messages.Count > MAXIMUM_RECENT_COMMIT_MESSAGES)
				messages.RemoveAt(messages.Count - 1);
		}

		/// <summary>
		/// A combo row for the recent-messages box. IsFakeItem marks the two header rows, which
		/// selection ignores.
		/// </summary>
		private class RecentMessageItem
		{
			public RecentMessageItem(string message, bool isFakeItem)
			{
				Message = message;
				IsFakeItem = isFakeItem;
			}

			public string Message { get; private set; }
			public bool IsFakeItem { get; private set; }
		}
	}
}
