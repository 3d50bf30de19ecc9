/*
 * Shows a read-only modal dialog with one story's title, status, points and description, and only
 * a Close button. Each field reads its value from the story through a lambda.
 */
using Zenranix.Modeler.Utility.UIFramework.Specs.GridSpecs;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.SprintrConnector;

namespace Zenranix.Modeler.Sprintr
{
	public class StoryDetailsForm : FormObject
	{
		private readonly Story story;

		private StoryDetailsForm(Story story)
		{
			this.story = story;
		}

		public static void Show(Story story)
		{
			var formObject = new StoryDetailsForm(story);
			var config = new PropertiesFormConfig
			{
				ShowOKButton = false,
				CancelCaption = "Close",
			};
			// The form is disposed when the modal dialog closes, whichever way it is closed.
			using (var form = new FormsForm("Story Details", formObject, config) { Width = 640 })
				form.ShowDialog();
		}

		public override void CollectControls(FormSpec form)
		{
			// Sets the control margin to 80 before any control is added, so all fields use it.
			form.ControlMargin = 80;
			form.AddLabel(story.Title, style: System.Drawing.FontStyle.Bold);
			form.AddTextBox("Status").Get(() => story.Status.GetCaption());
			form.AddTextBox("Points").Get(() => story.Points.ToString());
			form.AddMultilineTextBox("Description", 20).Get(() => story.Description).Resizable();
		}
	}
}
