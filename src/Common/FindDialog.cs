/*
 * A plain text find dialog runs on one shared instance. Its FindText keeps the text and options
 * between showings. A search is wrapped in FindTextResultsProvider and handed to the main form's
 * results panel, which runs it by calling GetFindResults.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Common
{
	public class FindDialog : FormObject
	{
		private class FindTextResultsProvider : IFindResultsProvider
		{
			private readonly FindText findText;

			public FindTextResultsProvider(FindText findText)
			{
				this.findText = findText;
			}

			public string SearchText
			{
				// The phrase that describes this search, built from the text being sought.
				get { return string.Format("occurrences of the text '{0}'", findText.Text); }
			}

			public FindResultSet GetFindResults()
			{
				return findText.PerformSearch();
			}
		}

		public static void Show ()
		{ 
			var form = new FormsForm("Find", instance,
			                                 new PropertiesFormConfig {
			                                 OKCaption = "Find",
			                                 OKAction = instance.PerformSearch})
			{ Width = 451 };
			using ( form ) 
			{ form.ShowDialog(); }
		}
		
		/// <summary>
		/// This can be called without the dialog; the given set is assigned to the new FindText by
		/// reference, not copied.
		/// </summary>
		public static void PerformSearch(string text, bool matchCase, bool matchWholeWord, HashSet<string> enabledQueries)
		{
			var findText = new FindText {
				Text = text,
				MatchCase = matchCase,
				MatchWholeWord = matchWholeWord,
				EnabledQueries = enabledQueries
			};
			ModelerGui.Instance.MainForm.FindResults1Control.ShowResults(new FindTextResultsProvider(findText));
		}

		public override bool BeforeCommit()
		{
			// Only an exactly empty string is rejected; text made only of spaces passes.
			if (findText.Text == "")
			{
				Zenranix.Modeler.Utility.Dialogs.Info("Please enter the text to search for.");
				return false;
			}
			return true;
		}

		bool PerformSearch()
		{
			PerformSearch(findText.Text, findText.MatchCase, findText.MatchWholeWord, findText.EnabledQueries);
			return true;
		}

		static readonly FindDialog instance = new FindDialog();
		readonly FindText findText;
		
		public FindDialog ()
		{ findText = new FindText(); }

		public override void CollectControls (FormSpec form)
		{
			findText.CollectControls(form);
		}
	}
}
