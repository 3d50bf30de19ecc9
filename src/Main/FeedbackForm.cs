/*
 * Collects a feedback report in one modeless dialog and sends it when the user submits: a type,
 * subject, details and an optional file to upload. Show first requires sign-in, then either brings
 * the open dialog to the front or builds a new one around a static FeedbackForm. CollectControls
 * binds the dialog fields to a Feedback object. BeforeCommit validates the fields and sends the
 * report. AfterCommit clears both static references, so the next Show starts with an empty report.
 */
using System.IO;
using System.Drawing;
using Zenranix.Modeler.MxIDConnector;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Main
{
	public class FeedbackForm : FormObject
	{
		/// <summary>
		/// Equals 5 * 1024 * 1024 bytes. The check is strictly greater, so a file of exactly this
		/// size passes.
		/// </summary>
		private const int FIVE_MB = 5242880;

		private static readonly Icon icon = Icon.FromHandle(Resources.sprintr_icon_48.GetHicon());
		private static FeedbackForm instance;
		private static FormsForm formInstance;

		private readonly Feedback feedback;

		private FeedbackForm(string emailAddress)
		{
			feedback = new Feedback(emailAddress);
		}

		public static void Show()
		{
			var ide = ModelerGui.Instance.MxIDConnector;
			// Nothing opens unless sign-in succeeds; the signed-in user name seeds the Feedback.
			if (!ide.EnsureSignedIn(false)) return;
			// Only one dialog is live at a time. A dialog closed without submitting leaves
			// instance set, so its entered data reappears in the next dialog.
			if (formInstance != null && !formInstance.IsDisposed)
				formInstance.BringToFront();
			else
			{
				if (instance == null)
					instance = new FeedbackForm(ide.UserName);
				ShowNewForm();
			}
		}

		public override void AfterCommit()
		{
			base.AfterCommit();
			// Runs only after a successful submit, so the next Show creates a fresh Feedback
			// instead of reusing the one already sent.
			formInstance = null;
			instance = null;
		}

		private static void ShowNewForm()
		{
			formInstance = new FormsForm("Submit Feedback", instance, new PropertiesFormConfig() { OKCaption = "Submit" });
			formInstance.ShowIcon = true;
			formInstance.ShowInTaskbar = true;
			formInstance.Icon = icon;
			formInstance.Show();
		}

		public override void CollectControls(FormSpec form)
		{
			form.AddRadioButtonsEnum<FeedbackType>("Type").Get(() => feedback.Type).Set(v => feedback.Type = v);
			form.AddTextBox("Subject", 200)
				.Get(() => feedback.Subject).Set(v => feedback.Subject = v).Focused(true);
			form.AddMultilineTextBox("Details", 7)
				.Get(() => feedback.Details).Set(v => feedback.Details = v).Resizable();

			// Embedded Table for files
			var fileTable = form.AddTable();
				fileTable.AddColumn(10, false)
					.AddTextBoxAndButton("Upload file", "Browse...", ShowOpenFileDialog, true).Get(() => feedback.UploadFilePath.WithDefault("(none)"));
				fileTable.AddColumn(6);
				fileTable.AddColumn(60)
					.AddButton("Clear", () => feedback.UploadFilePath = "");
		}

		private void ShowOpenFileDialog()
		{
			// A cancelled dialog returns null and leaves the current path unchanged.
			string filePath = Dialogs.OpenFile("Select File to Upload", "All files (*.*)|*.*", null);
			if (filePath != null)
				feedback.UploadFilePath = filePath;
		}

		/// <summary>
		/// Returning false keeps the dialog open. The checks run in order: subject, details, file
		/// size. Send is reached only when all three pass.
		/// </summary>
		public override bool BeforeCommit()
		{
			// Check validity of feedback
			if (feedback.Subject.Trim() == "")
			{
				Dialogs.Error("Please enter a subject for your feedback.");
				return false;
			}
			if (feedback.Details.Trim() == "")
			{
				Dialogs.Error("Please enter your feedback in the 'Details' text box.");
				return false;
			}

			// Check whether the file is too large
			if (feedback.UploadFilePath != "")
			{
				FileInfo fileInfo = new FileInfo(feedback.UploadFilePath);
				// For example, a 6 MB file of 6291456 bytes exceeds 5242880 and is rejected.
				if (fileInfo.Length > FIVE_MB)
				{
					Dialogs.Error("The file you have selected is larger than 5 MB.");
					return false;
				}
			}

			// The result of Send decides whether the form commits and closes.
			return feedback.Send();
		}
	}
}
