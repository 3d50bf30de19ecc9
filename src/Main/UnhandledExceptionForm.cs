/*
 * Shows a dialog for an unhandled exception and lets the user send it as a feedback report.
 * ShowDialog wraps this object in a FormsForm, which gets its layout from CollectControls: an
 * error icon, an explanation, a Feedback tab with a text box bound to the description field, and a
 * Details tab showing the exception text. When the user presses "Send feedback", BeforeCommit
 * requires sign-in, may send the user back to write a description, then builds a subject and body
 * and sends a Feedback under the signed-in user's name.
 */
#region Using
using ComponentModel = System.ComponentModel;
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MxIDConnector;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Progress;
#endregion

namespace Zenranix.Modeler.Main
{
	public class UnhandledExceptionForm: FormObject
	{
		#region Enums
		/// <summary>
		/// These are the answers offered by the question in BeforeCommit, and the Description
		/// attributes hold the wording for each answer.
		/// </summary>
		enum PleaseEnum
		{
			[ComponentModel.Description("Yes, please!")]
			Yes,
			[ComponentModel.Description("No thanks, submit without description")]
			No
		}
		#endregion

		#region Fields
		private readonly IMxIDConnector mxid;
		private readonly Exception exception;
		private string description;
		#endregion

		#region Methods
		public UnhandledExceptionForm(IMxIDConnector mxid, Exception exception)
		{
			this.mxid = mxid;
			this.exception = exception;
			// Starts empty rather than null so that description.Trim() in BeforeCommit works even
			// if the user never types anything.
			description = "";
		}

		public bool ShowDialog()
		{
			var config = new PropertiesFormConfig
			{
				LabelsAboveEditControls = true,
				OKCaption = "Send feedback",
				CancelCaption = "Close"
			};

			using (var form = new FormsForm("Oops!", this, config))
			{
				form.Width = 640;
				// Returns true only for DialogResult.OK, and the using block disposes the form on
				// every exit path.
				return form.ShowDialog() == DialogResult.OK;
			}
		}

		public override void CollectControls(FormSpec form)
		{
			IconControl icon = new IconControl(SystemIcons.Error, Common.HorizontalAlignment.Center, Common.VerticalAlignment.Center)
			{
				Size = new Size(44, 44)
			};
			TableSpec table = form.AddTable(32);
			// The first column's width of 44 matches the 44x44 icon, and the 6-wide column is an
			// empty gap before the message text.
			table.AddColumn(44, true).AddUserControl(() => icon);
			table.AddColumn(6, true);
			table.AddColumn(10, false).AddLabel(@"Something went wrong in the Modeler. You can help us improve the Modeler by sending feedback about this error. " + Environment.NewLine + @"Note: we try to fix issues reported in this way as soon as we can. If you want to track the progress of this issue, you will need to submit a ticket in the support portal.", 9);

			TabControlSpec tabControl = form.AddTabControl();
			TabPageSpec feedbackTab = tabControl.AddTabPage("Feedback");
			// Bound both ways to the description field, which BeforeCommit reads when the report
			// is built.
			feedbackTab.AddMultilineTextBox("Please describe what you were doing just now.", 5)
				.Get(() => description)
				.Set(v => description = v)
				.Resizable()
				.Focused();

			TabPageSpec detailsTab = tabControl.AddTabPage("Details");
			// This box has only a getter, so it shows exception.ToString() and nothing typed here
			// is written back.
			detailsTab.AddMultilineTextBox("Details", 15)
				.Get(() => exception.ToString())
				.Resizable()
				.ShowLabel(false);

			form.AddLabel(@"If you click 'Send feedback', a report will be sent containing your email address, the description you entered above, and the error details.");
		}

		public override bool BeforeCommit()
		{
			// Sign-in comes first because the Feedback below is sent under mxid.UserName, and if
			// it fails nothing is asked or sent.
			if (!mxid.EnsureSignedIn())
				return false;

			// Only when the description is empty or whitespace and the user answers Yes does this
			// return false, so no report is sent yet; answering No goes on to send it without a
			// description.
			if (description.Trim() == "" && Dialogs.AskQuestion("Before submitting this error report, would you like to describe what you did just before this error occurred? This will help us solve the error faster.", PleaseEnum.Yes) == PleaseEnum.Yes)
				return false;

			// A ProgressException is unwrapped to its InnerException for the subject only, while
			// the details below still contain the full outer exception. For example, the subject
			// becomes "[<version>] Unhandled System.NullReferenceException: <message>", cut to at
			// most 200 characters.
			Exception theException = exception is ProgressException ? exception.InnerException : exception;
			string subject = StringUtil.Truncate(string.Format(@"[{0}] Unhandled {1}: {2}", ModelerVersion.GetVersionText(), theException.GetType(), theException.Message), 200);

			// The body is the user's description, a blank line, a dashed separator, a blank line,
			// and then the full exception text.
			string details = string.Format("{0}\r\n\r\n---------\r\n\r\n{1}", description, exception);

			new Feedback(mxid.UserName)
			{
				Subject = subject,
				Details = details
			}.Send();

			return true;
		}
		#endregion
	}
}
