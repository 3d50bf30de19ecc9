/*
 * Asks whether to save a document's changes and maps the chosen button to a SaveChangesResult.
 */
using System;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
	internal static class SaveChangesDialog
	{
		internal static SaveChangesResult Show(string documentTitle, string extraMessage)
		{
			string str = "Do you want to save the changes to " + documentTitle + "?";
			// An empty extraMessage adds nothing; any other text goes on a new line after the
			// question.
			if (extraMessage != "")
				str = str + Environment.NewLine + extraMessage;
			// "Save" is passed as the default choice.
			string text = Dialogs.AskQuestion(str, new[] { "Save", "Discard", "Cancel" }, "Save");
			if (text == "Save")
				return SaveChangesResult.Save;
			if (text == "Discard")
				return SaveChangesResult.Discard;
			if (text == "Cancel")
				return SaveChangesResult.Cancel;
			// Any answer besides the three button captions throws.
			throw new ApplicationException("SaveChangesDialog: unknown result from Dialogs.AskQuestion.");
		}
	}
}
