/*
 * Lists already fetched log items as a revision picker, greying revisions that fall within the
 * given merge ranges. SelectRevision records the location, opens a modal dialog and reports
 * whether it closed with OK.
 */
namespace Zenranix.Modeler.VersionControl.MergeForm
{
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;

	using Zenranix.Modeler.Utility.Forms;

	using SharpSvn;

	class RevSelectUnmergedRevisionForm : RevHistoryForm
	{
		private SvnMergeRangeCollection mergeRanges;

		public RevSelectUnmergedRevisionForm(IList<RevLogItem> _logItems, SvnMergeRangeCollection _mergeRanges)
		{
			this.logItems = _logItems;
			this.mergeRanges = _mergeRanges;
		}

		protected override Color GetForeColor(RevLogItem item)
		{
			return SvnUtil.RangesContainRevision(item.Revision, this.mergeRanges) ? Color.DarkGray : base.GetForeColor(item);
		}

		public bool SelectRevision(RevLocation location)
		{
			// Set before the dialog is built, because the base form's header controls read this
			// location's line and repository.
			this.historyLocation = location;

			var config = new PropertiesFormConfig { OKAction = this.ValidateSelection, HelpPageName = "History+Dialog" };
			using (var form = new FormsForm("Select Revision", this, config))
			{
				form.Width = 800;
				return form.ShowDialog() == DialogResult.OK;
			}
		}
	}
}
