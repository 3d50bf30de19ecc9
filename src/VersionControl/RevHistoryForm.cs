/*
 * Displays the Subversion log of a revision location as a grid, with detail tabs for the message,
 * related stories, model changes and disk changes. Show opens a non-modal browser, optionally
 * filtered to one storage unit. ShowRevisions opens a modal list of a fixed revision range without
 * paging. SelectRevision opens a modal picker whose OK goes through ValidateSelection. Each entry
 * point sets historyLocation, checks sign-in where needed and loads the first page through
 * RetrieveLogItems before building the form, because CollectControls reads both historyLocation
 * and logItems. currentLogItem is shared by grid selection, detail tabs and validation.
 */
namespace Zenranix.Modeler.VersionControl
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;

	using Zenranix.Modeler.Properties;
	using Zenranix.Modeler.SprintrConnector;
	using Zenranix.Modeler.Storage;
	using Zenranix.Modeler.Utility;
	using Zenranix.Modeler.Utility.Forms;
	using Zenranix.Modeler.Utility.Grids;

	using SharpSvn;
	using Zenranix.Modeler.Utility.UIFramework.Specs.GridSpecs;
	using Zenranix.Modeler.Utility.UIFramework.Specs;

	public class RevHistoryForm : FormObject
	{
		/// <summary>
		/// Sentinel meaning "no selection": the constructor and the selection setter use it instead
		/// of null, and ValidateSelection compares against it by reference.
		/// </summary>
		private static readonly RevLogItem EMPTY_LOG_ITEM = new RevLogItem(null);

		private static readonly Image changesDiskIcon = Resources.RevChangesDisk;
		private static readonly Image changesModelIcon = Resources.RevChangesModel;
		private static readonly Image changesVersionIcon = Resources.RevChangesVersion;

		protected IRevLocation historyLocation;
		protected IList<RevLogItem> logItems;
		private RevLogItem currentLogItem;
		private Func<RevLogItem, bool> checkItemFunc;
		private Func<SvnLogEventArgs, bool> filterFunc; // filters out "not-interesting" revisions.

		/// <summary>
		/// The log is read from start down toward end, pageSize entries at a time; a pageSize of 0
		/// also hides the "more" button.
		/// </summary>
		private SvnRevision start = SvnRevision.Head;
		private SvnRevision end = 0;
		private int pageSize = 25;

		public RevHistoryForm()
		{
			this.logItems = new List<RevLogItem>();
			this.currentLogItem = EMPTY_LOG_ITEM;
		}

		public RevLogItem SelectedLogItem
		{
			get { return this.currentLogItem; }
		}

		public void Show(IStorageUnit unit = null)
		{
			string title = "History";

			this.historyLocation = ModelerGui.Instance.Project.RevLocation;

			if (unit != null)
			{
				// Revision filter when looking at the history of just one object
				title += " of " + Description.TypeAndName(unit).TitleCase();

				// A revision passes the filter when any of its model changes touches a unit ID
				// returned by GetAllStorageObjects for this unit.
				HashSet<Guid> unitIDs = new HashSet<Guid>(unit.GetAllStorageObjects<IStorageUnit>().Select(u => u.ID));
				this.filterFunc = e => new RevLogItem(e).Metadata.ModelChanges.Exists(c => unitIDs.Contains(c.UnitID));
			}

			// When sign-in is not established, nothing is fetched and no window opens.
			if (RevLocationUtil.IsSprintrProject(this.historyLocation) && !ModelerGui.Instance.MxIDConnector.EnsureSignedIn())
			{
				return;
			}

			if (!this.RetrieveLogItems(true, "Retrieving history..."))
			{
				return;
			}

			var config = new PropertiesFormConfig { ShowOKButton = false, CancelCaption = "Close", HelpPageName = "History+Dialog" };
			// Non-modal and without an OK button, so ValidateSelection plays no part here.
			new FormsForm(title, this, config) { Width = 800, ShowInTaskbar = true, ShowIcon = true, Icon = Icon.FromHandle(Resources.RevHistory.GetHicon()) }.Show();
		}

		public void ShowRevisions(SvnRevision _start, SvnRevision _end)
		{
			this.historyLocation = ModelerGui.Instance.Project.RevLocation;

			if (RevLocationUtil.IsSprintrProject(this.historyLocation) && !ModelerGui.Instance.MxIDConnector.EnsureSignedIn())
			{
				return;
			}

			this.start = _start;
			this.end = _end;
			// Turns off paging, so CollectControls adds no "more" button for this fixed range.
			this.pageSize = 0;

			if (!this.RetrieveLogItems(true, "Retrieving changes..."))
			{
				return;
			}

			var config = new PropertiesFormConfig { OKAction = this.ValidateSelection, HelpPageName = "History+Dialog" };
			using (var form = new FormsForm("Changes", this, config))
			{
				form.Width = 800;
				form.ShowDialog();
			}
		}

		public bool SelectRevision(IRevLocation location, Func<RevLogItem, bool> checkItem = null)
		{
			// Read by ValidateSelection; null accepts any selected revision.
			checkItemFunc = checkItem;
			this.historyLocation = location;
			if (RevLocationUtil.IsSprintrProject(this.historyLocation) && !ModelerGui.Instance.MxIDConnector.EnsureSignedIn())
			{
				return false;
			}

			if (!this.RetrieveLogItems(true, "Retrieving history..."))
			{
				return false;
			}

			var config = new PropertiesFormConfig { OKAction = this.ValidateSelection, HelpPageName = "History+Dialog" };
			using (var form = new FormsForm("Select Revision", this, config))
			{
				form.Width = 800;
				return form.ShowDialog() == DialogResult.OK;
			}
		}

		/// <summary>
		/// Returns false when the progress dialog is cancelled or an error dialog was shown. In
		/// either case logItems is left as it was. The first page replaces logItems; later pages
		/// are appended.
		/// </summary>
		private bool RetrieveLogItems(bool firstPage = true, string message = "Retrieving history...")
		{
			if (!firstPage)
			{
				this.start = this.logItems.LastOrDefault().Apply(li => (SvnRevision) li.Revision, this.start); // start where the previous run stopped
				// Revision 1 is the oldest revision with content, so once it is the last loaded
				// item there is nothing older to fetch.
				if (this.start == 1)
				{
					return true; // there is no end
				}
			}

			Result<List<SvnLogEventArgs>> eventsResult = Dialogs.ProgressDo(message, () => SvnUtil.GetLog(this.historyLocation.Url, firstPage ? this.pageSize : this.pageSize + 1, this.start, this.end, this.filterFunc)); // fetch one extra item to be able to determine if there is a next page
			if (eventsResult.Cancelled || ResultUtil.ShowErrorDialog(eventsResult))
			{
				return false;
			}

			// A later page starts at the last loaded revision, so its first entry duplicates that
			// item and is dropped. With pageSize 25 and revision 480 last, 26 entries are fetched
			// from 480 and 25 are kept.
			var list = eventsResult.Value.Select(svnLogItem => new RevLogItem(svnLogItem)).Skip(firstPage ? 0 : 1).ToList();
			if (firstPage)
			{
				this.logItems = list;
			}
			else
			{
				this.logItems.AddRange(list);
			}

			// Recomputed over the whole list, because a new page adds older items that decide the
			// flag on the previous page's oldest item.
			this.UpdateVersionChanged();

			return true;
		}

		/// <summary>
		/// Walks from the end of the list (oldest) to the front (newest). It marks an item whose
		/// ModelerVersion differs from the next older one. For versions 9.1, 9.0, 9.0 listed newest
		/// first, only index 0 is marked. The oldest item is never marked, and flags are only set,
		/// never cleared.
		/// </summary>
		private void UpdateVersionChanged()
		{
			string lastVersion = null;
			for (int i = logItems.Count - 1; i >= 0; i--)
			{
				var item = this.logItems[i];
				if (lastVersion != null && lastVersion != item.Metadata.ModelerVersion)
				{
					item.VersionChanged = true;
				}

				lastVersion = item.Metadata.ModelerVersion;
			}
		}

		/// <summary>
		/// Used as OKAction, where false keeps the dialog open. A missing selection gets an error
		/// message here, while a rejection by checkItemFunc adds no message of its own.
		/// </summary>
		protected bool ValidateSelection()
		{
			if (this.currentLogItem == EMPTY_LOG_ITEM)
			{
				Dialogs.Error("Please select a revision.");
				return false;
			}

			if (checkItemFunc != null && !checkItemFunc(this.currentLogItem))
				return false;

			return true;
		}

		public override void CollectControls(FormSpec form)
		{
			// Header
			var table = form.AddTable();
			table.AddColumn(20, true).AddFormControl<Image>("BranchImage", new ImageEditController()).Get(() => this.historyLocation.Line.GetIcon()).ShowLabel(false);
			table.AddColumn().AddLabel(this.historyLocation.Line.Caption + " of " + this.historyLocation.Repository.Caption);

			// Splitcontainer
			var mainSplit = form.AddSplitContainer();
			// Selecting a row writes through to currentLogItem. A cleared selection maps back to
			// the sentinel, so the detail getters always read an object.
			mainSplit.FirstPanel
				.AddGroupBox("Revisions")
				.AddGrid("", () => this.logItems, this.InitRevisionsGrid)
				.Resizable()
				.TrackSelection(PointerUtil.New(() => this.currentLogItem, v => this.currentLogItem = v ?? EMPTY_LOG_ITEM));
			// The button appends the next page and refreshes bound controls. Its enabled state is
			// decided once, when the form is built.
			if (pageSize != 0)
				mainSplit.FirstPanel.AddButton(string.Concat("Show ", this.pageSize, " more"), () =>
				{
					this.RetrieveLogItems(false);
					this.RaiseControlValuesChanged();
				}, height: 23).Width(100).Editable(logItems.Count > 0);

			// Details panel
			var tabControl = mainSplit.SecondPanel.AddTabControl();
			tabControl.AddTabPage("Message")
				.AddMultilineTextBox("Message").ShowLabel(false).Resizable()
				.Get(() => this.currentLogItem.UserMessage);

			// The stories tab exists only for projects that pass IsSprintrProject.
			if (RevLocationUtil.IsSprintrProject(this.historyLocation))
				tabControl.AddTabPage("Related stories")
					.AddGrid("Related stories", () => this.currentLogItem.Metadata.RelatedStories, InitStoriesGrid)
					.Resizable();

			var tabPage = tabControl.AddTabPage("Changes in model");
			tabPage.AddGrid(
				"Changes in model",
				() => this.currentLogItem.Metadata.ModelChanges,
				config => RevCommitForm.InitModelChangesGrid(config, true), height: 200)
				.Resizable();

			tabPage.AddTextBox("Modeler version").Get(() => this.currentLogItem.Metadata.ModelerVersion);

			tabControl.AddTabPage("Changes on disk").AddGrid("Changes on disk", () => this.currentLogItem.ChangesOnDisk, config => RevChangesOnDiskFormPart.InitDiskChangesGrid(config, false), height: 200)
				.Resizable();
		}

		private static void InitStoriesGrid(GridConfig<RelatedStory> config)
		{
			config.ReadOnlyCellMarkMode = ReadOnlyCellMarkMode.None;
			config.AddNumberColumn("ID", 50, story => story.ID).FixedWidth();
			config.AddTextColumn("Title", 10, story => story.Title);
		}

		private void InitRevisionsGrid(GridConfig<RevLogItem> config)
		{
			config.AddNumberColumn("Revision", 75, i => i.Revision).BackColor(this.GetBackColor).ForeColor(this.GetForeColor).FixedWidth().Sort(false);
			config.AddImageColumn("Changes", 56, GetChangesIcon).BackColor(this.GetBackColor).ForeColor(this.GetForeColor).FixedWidth().ToolTip(GetChangesText);
			config.AddTextColumn("Author", 100, i => i.Author).BackColor(this.GetBackColor).ForeColor(this.GetForeColor).FixedWidth();
			config.AddTextColumn("Date", 75, i => ShowDate(i.Time.Date)).BackColor(this.GetBackColor).ForeColor(this.GetForeColor).FixedWidth();
			config.AddTextColumn("Time", 75, i => i.Time.ToShortTimeString()).BackColor(this.GetBackColor).ForeColor(this.GetForeColor).FixedWidth();
			// Line breaks are replaced by spaces so each message fits on a single grid row.
			config.AddTextColumn("Message", 30, i => i.UserMessage.Replace(global::System.Environment.NewLine, " ")).ForeColor(this.GetForeColor).BackColor(this.GetBackColor);
			// Activating rows raises OK pressed, just as the OK button does.
			config.RowsActivated += (rows) => this.RaiseOKPressed();
		}

		protected virtual Color GetForeColor(RevLogItem item)
		{
			return Color.Black;
		}

		protected virtual Color GetBackColor(RevLogItem item)
		{
			// Rows whose message starts with the branch-creation text are highlighted green.
			return item.UserMessage.StartsWith("Created branch line") ? Color.LightGreen : Color.White;
		}

		private static Image GetChangesIcon(RevLogItem logItem)
		{
			// Each icon slot is 20 pixels wide. A version change takes precedence over model
			// changes for the first slot. The disk icon goes at x 20 when the first slot is used,
			// or at x 0 when it is not.
			var result = new Bitmap(3 * 12, 16); // Width is number of columns * 12
			var graphics = Graphics.FromImage(result);
			int pos = 0;
			if (logItem.VersionChanged)
			{
				graphics.DrawImage(changesVersionIcon, pos, 0);
				pos += 20;
			}
			else if (logItem.Metadata.ModelChanges.Any())
			{
				graphics.DrawImage(changesModelIcon, pos, 0);
				pos += 20;
			}

			if (logItem.ChangesOnDisk.Any())
				graphics.DrawImage(changesDiskIcon, pos, 0);
			return result;
		}

		/// <summary>
		/// Follows the same precedence as GetChangesIcon. A version change plus disk changes yields
		/// "The model was converted to a new Modeler-version and there were changes on disk."
		/// </summary>
		private static string GetChangesText(RevLogItem logItem)
		{
			var changes = new List<string>();
			if (logItem.VersionChanged)
				changes.Add("the model was converted to a new Modeler-version");
			else if (logItem.Metadata.ModelChanges.Any())
				changes.Add("there were changes in the model");
			if (logItem.ChangesOnDisk.Any())
				changes.Add("there were changes on disk");

			if (changes.Count == 0)
				return "";
			return changes.Separated(" and ").UpperCaseFirst() + ".";
		}

		public static string ShowDate(DateTime dateTime)
		{
			// Callers pass a date without its time of day, so the difference is a whole number of
			// days: 0 gives "Today", 1 gives "Yesterday", and anything else, including a future
			// date, gives the short date.
			double totalDays = DateTime.Now.Date.Subtract(dateTime).TotalDays;
			if (totalDays == 0)
			{
				return "Today";
			}

			if (totalDays == 1)
			{
				return "Yesterday";
			}

			return dateTime.ToShortDateString();
		}
	}
}
