/*
 * Shows a translation as a form with four fields. The source language, source text and destination
 * language are bound with getters only. The destination text box also writes back into the field
 * that DestinationText returns, and it receives focus.
 */
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Texts
{
	public class TranslationForm : FormObject
	{
	    private string sourceLanguage;
	    private string sourceText;
	    private string destinationLanguage;
	    private string destinationText;

        public TranslationForm(string sourceLanguage, string sourceText, string destinationLanguage, string destinationText)
        {
            this.sourceLanguage = sourceLanguage;
            this.sourceText = sourceText;
            this.destinationLanguage = destinationLanguage;
            this.destinationText = destinationText;
        }

        public string DestinationText
        {
            get { return destinationText; }
        }

	    public override void CollectControls(FormSpec form)
	    {
	        form.AddTextBox("Source language").Get(() => sourceLanguage);
	        form.AddMultilineTextBox("Source text").Get(() => sourceText);
	        form.AddTextBox("Destination language").Get(() => destinationLanguage);
	        // Only this box has a setter, so an edit made here is what DestinationText returns
	        // afterwards.
	        form.AddMultilineTextBox("Destination text")
	                .Get(() => destinationText)
	                .Set(v => destinationText = v)
	                .Focused();
		}
    }
}
