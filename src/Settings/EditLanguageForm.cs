/*
 * Edits a language's completeness flag and custom date, time and date-time formats. The editable
 * values are staged in private fields, and those fields are copied to the language only in
 * BeforeCommit. Description and code are shown read-only.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Grids;

namespace Zenranix.Modeler.Settings
{
	public class EditLanguageForm : OldDocumentObjectForm<Language>
	{
		/// <summary>
		/// Staged copies taken in the constructor; the language itself is left untouched until
		/// commit.
		/// </summary>
		private bool checkCompleteness;
		private string customDateFormat;
		private string customTimeFormat;
		private string customDateTimeFormat;

		public EditLanguageForm(Language language) : base(language)
		{
			this.checkCompleteness = language.CheckCompleteness;
			this.customDateFormat = language.CustomDateFormat;
			this.customTimeFormat = language.CustomTimeFormat;
			this.customDateTimeFormat = language.CustomDateTimeFormat;
		}

		public override void CollectControls(FormSpec form)
		{
			GroupBoxSpec mainGroup = form.AddGroupBox("Language");
			mainGroup.AddTextBox("Description").Get(() => Element.DescriptionAndDefault);
			mainGroup.AddTextBox("Code").Get(() => Element.Code);

			GroupBoxSpec checkGroup = form.AddGroupBox("Check");
			checkGroup.AddLabel("Checking a language for completeness means that errors and warnings will be given for empty texts. Note that the default language is always checked and that missing texts in other languages will fall back on the default language.");
			// For the default language the box always shows checked and is locked. Commit still
			// writes the staged field, not the displayed value.
			checkGroup.AddCheckBox("Check completeness").Get(() => this.checkCompleteness || this.Element.IsDefault).Set(v => this.checkCompleteness = v).Editable(!this.Element.IsDefault);

			GroupBoxSpec customDTFGroup = form.AddGroupBox("Custom date and time formatting");
			customDTFGroup.AddLabel("If you enter custom date and time formatting here this will override the default formatting for this language. For specific elements like a data grid column you can in turn override these settings by specifying a custom date format there. Leave the text boxes empty to use default formatting.");
			customDTFGroup.AddTextBox("Date format").Get(() => this.customDateFormat).Set(v => this.customDateFormat = v);
			customDTFGroup.AddTextBox("Time format").Get(() => this.customTimeFormat).Set(v => this.customTimeFormat = v);
			customDTFGroup.AddTextBox("Date and time format").Get(() => this.customDateTimeFormat).Set(v => this.customDateTimeFormat = v);
		}

		public override bool BeforeCommit()
		{
			Element.CheckCompleteness = checkCompleteness;
			// Leading and trailing spaces are removed, so a format of only spaces is stored as
			// empty, which means default formatting.
			Element.CustomDateFormat = customDateFormat.Trim();
			Element.CustomTimeFormat = customTimeFormat.Trim();
			Element.CustomDateTimeFormat = customDateTimeFormat.Trim();
			// Commits without calling the base BeforeCommit.
			return true;
		}
	}
}
