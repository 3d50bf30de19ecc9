/*
 * Read-only report shown after texts are imported. It gives the number of rows that were used and
 * lists the lines that were not. Show opens the dialog with a Close button and no OK button, and
 * the note reminds the user that the imported texts still have to be applied.
 */
#region Using
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
#endregion

namespace Zenranix.Modeler.Texts
{
	public class ImportTextsForm : FormObject
	{
		#region Fields
		private readonly int numberOfUsedLines;
		private readonly List<string> unusedLines;
		#endregion

		#region Methods
		public ImportTextsForm(int numberOfUsedLines, List<string> unusedLines)
		{
			this.numberOfUsedLines = numberOfUsedLines;
			this.unusedLines = unusedLines;
		}

		public void Show()
		{
			var config = new PropertiesFormConfig { ShowOKButton = false, CancelCaption = "Close" };
			using (var form = new FormsForm("Import Results", this, config))
			{
				form.ShowDialog();
			}
		}

		public override void CollectControls(FormSpec form)
		{
			GroupBoxSpec group = form.AddGroupBox("Import");
			group.AddLabel("Number of successfully imported rows: " + numberOfUsedLines);
			group.AddLabel("The following rows from the file were not used:");
			group.AddMultilineTextBox("Unused lines", 5)
				.Get(() => ShowTextList(unusedLines))
				.ShowLabel(false);
			group.AddLabel("NOTE: The texts have been imported to the grid but you still need to apply the changes.");
		}

		private static string ShowTextList(List<string> list)
		{
			// An empty list shows "(none)"; otherwise lines are joined by CRLF, so ["a", "b"]
			// becomes "a\r\nb".
			return list.Any() ? EnumerableUtil.Separated(list, "\r\n") : "(none)";
		}
		#endregion
	}
}
