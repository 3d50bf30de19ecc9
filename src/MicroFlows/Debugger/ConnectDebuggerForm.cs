/*
 * Dialog state for attaching the debugger, either to a local server or to a remote one. Choosing
 * remote adds URL and password boxes. Each box has a blocking validation that must pass before the
 * form can be accepted.
 */
using System;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.MicroFlows.Debugger
{
	internal class ConnectDebuggerForm : FormObject
	{
		public ConnectDebuggerForm()
		{
			this.Url = "https://www.example.com/debugger/";
			this.Password = "";
			// The mode starts as local, so the remote fields do not appear until the user
			// switches.
			this.ConnectTo = ConnectionMode.Local;
		}

		public ConnectionMode ConnectTo { get; private set; }

		public string Url { get; private set; }

		public string Password { get; private set; }

		public override void CollectControls(FormSpec form)
		{
			form.ControlMargin = 80;

			form.AddRadioButtonsEnum<ConnectionMode>("Connect to").Get(() => ConnectTo).Set(v => ConnectTo = v);

			// The controls shown depend on the mode at the moment this runs; local mode shows only
			// an explanatory label.
			switch (ConnectTo)
			{
				case ConnectionMode.Local:
				{
					form
                        .AddLabel("Connecting to a local server will use the settings of the currently opened project.")
						.IndentControlMargin();

					break;
				}
				case ConnectionMode.Remote:
				{
					
					form
						.AddLabel("NOTE: All breakpoints will be disabled when connecting to a remote server. You can enable or add breakpoints after connecting.")
						.IndentControlMargin();

					form
						.AddTextBox("URL")
						.Get(() => Url)
						.Set(v => Url = v)
						.Validate(() => ValidateUrl(Url));

					form
						.AddPasswordTextBox("Password")
						.Get(() => Password)
						.Set(v => Password = v)
						.Validate(() => 
							// Validate the password is not empty
							Password == "" ? Validation.BlockingError("The password cannot be empty.")
                                            : null);

					break;
				}
			}
		}

		/// <summary>
		/// Returns null when valid. Empty input is tested first so it gets its own message. The URL
		/// must be an absolute, well-formed URI, so a relative value such as "debugger/" fails.
		/// </summary>
		private static Validation ValidateUrl(string url)
		{
			if (url == "")
			{
				return Validation.BlockingError("The URL cannot be empty.");
			}
			if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
			{
				return Validation.BlockingError("The URL is not valid.");
			}

			return null;
		}
	}
}
