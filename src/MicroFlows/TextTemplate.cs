/*
 * A template whose text is a translatable Text with one entry per language, while the Text
 * property reads and writes only the current language. Clearing blanks every translation. Check
 * warns on empty text, then validates placeholders in each translation whose language the project
 * knows, then runs the base parameter checks.
 */
using System;
using System.Linq;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Common;

namespace Zenranix.Modeler.MicroFlows
{
	[ModelClass("Microflows", "TextTemplate")]
	public class TextTemplate : Template, IHasTexts
	{
		readonly UndoAware<Text> _textText;
		
		public TextTemplate(ITemplateContainer container) : base(container)
		{
			_textText = new UndoAware<Text>(this, new Text(this, ""));
		}
		
		public override string Text
		{
			get { return TextText.CurrentText; }
			set
			{
				UndoManager.PropDo(this, "text", delegate 
				{ 
					TextText.CurrentText = value;
				});
			}
		}
		
		[ModelProperty("Text", RetentionType.Required)]
		internal Text TextText
		{
			get { return _textText.Value; }
			set { _textText.Value = value; }
		}

		protected override void ClearText()
		{
			// Blanks all translations, not only the current language.
			foreach (Translation translation in TextText.Items)
			{
				translation.Text = "";
			}
		}

		public static void CheckPlaceHolders(IProject project, Problems problems, IDocumentObject origin, Text textText, int parameterCount)
		{
			foreach (Translation translation in textText.Items)
			{
				// Translations whose language code is not found in the project settings are
				// skipped without error.
				var language = project.Settings.FindLanguageByCode(translation.LanguageCode);
				if (language != null)
				{
					// Errors get the language description appended in brackets, so the same fault
					// in two languages yields two distinguishable errors.
					var languageText = " [" + language.Description + "]";
					var result = CheckPlaceHolders(translation.Text, parameterCount);
					if (result.Failed)
					{
						problems.AddError(result.ErrorMessage + languageText).At(origin);
					}
				}
			}
		}

		public void CollectTexts(TextOccurrences occurrences)
		{
			occurrences.AddOccurrence(this, TextText);
		}
		
		#region Zenranix.Modeler.MicroFlows.IDescribable Members

		public override void Check(Problems problems)
		{
			TextText.WarningIfEmpty(problems, this, "", "Empty template");
			CheckPlaceHolders(GetProject(), problems, this, TextText, Parameters.Count);
			base.Check(problems);
		}

		#endregion
	}
}
