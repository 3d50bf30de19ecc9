/*
 * Acts on the parsed command line at startup, depending on which single input was given: it opens
 * a project file, creates a project from an App Store app, or opens a Team Server project.
 * HandleCommandLineOptions first checks for a parse error, then rejects conflicting inputs. It
 * then validates the ID as a Guid and requires a signed-in user before calling the creator or
 * opener. Every problem ends in an info dialog, most of them built by ShowUsage with the option
 * descriptions.
 */
using System;
using System.IO;
using System.Linq;
using Zenranix.Modeler.ProjectHandling.Creators;
using Zenranix.Modeler.ProjectHandling.Openers;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.CommandLine;
using Zenranix.Modeler.UserManagement;

namespace Zenranix.Modeler.WindowsGui.CommandLine
{
	[Service]
	internal class CommandLineHandler : ICommandLineHandler
	{
		private readonly IProjectOpenerUI projectOpenerUI;
		private readonly IDialogs dialogs;
		private readonly IOptionProvider optionProvider;
		private readonly ISignInManager signInManager;
		private readonly IAppStoreProjectCreator appStoreProjectCreator;

		public CommandLineHandler([NotNull] IProjectOpenerUI projectOpenerUI, [NotNull] IDialogs dialogs, [NotNull] IOptionProvider optionProvider, [NotNull] ISignInManager signInManager, [NotNull] IAppStoreProjectCreator appStoreProjectCreator)
		{
			if (projectOpenerUI == null)
				throw new ArgumentNullException("projectOpenerUI");

			if (dialogs == null)
				throw new ArgumentNullException("dialogs");

			if (optionProvider == null)
				throw new ArgumentNullException("optionProvider");

			if (signInManager == null)
				throw new ArgumentNullException("signInManager");

			if (appStoreProjectCreator == null)
				throw new ArgumentNullException("appStoreProjectCreator");

			this.projectOpenerUI = projectOpenerUI;
			this.dialogs = dialogs;
			this.optionProvider = optionProvider;
			this.signInManager = signInManager;
			this.appStoreProjectCreator = appStoreProjectCreator;
		}

		public void HandleCommandLineOptions()
		{
			// A parse error stops handling before any option is read.
			if (optionProvider.Exception != null)
			{
				ShowUsage(optionProvider.Exception.Message);
				return;
			}

			var options = optionProvider.Options;

			var appStoreAppId = options.GetOptionValue<AppStoreOption>();
			var teamServerProjectId = options.GetOptionValue<TeamServerOption>();
			// Rejects more than one extra argument, and more than one of file, app ID and project
			// ID; for example, a file path plus an App Store ID gives a count of 2 and shows
			// usage.
			if (options.Extra.Count > 1 || new[] { options.Extra.Count==1, !string.IsNullOrEmpty(appStoreAppId), !string.IsNullOrEmpty(teamServerProjectId) }.Count(b => b) > 1)
			{
				ShowUsage("You can either specify a file name or an App Store app ID or a Team Server project ID.");
				return;
			}

			if (options.Extra.Count == 1)
				projectOpenerUI.OpenFileProject(options.Extra[0]);
			else if (!string.IsNullOrEmpty(appStoreAppId))
			{
				Guid appStoreAppIdGuid;
				// The ID is only checked as a Guid; the original string, not the parsed value, is
				// passed on.
				if (!Guid.TryParse(appStoreAppId, out appStoreAppIdGuid))
				{
					ShowUsage("App Store app ID is not a valid Guid.");
					return;
				}

				if (signInManager.IsUserSignedIn)
					appStoreProjectCreator.CreateAppStoreProject(appStoreAppId);
				else
					dialogs.Info("You have to be signed in to open an App Store project.");
			}
			else if (!string.IsNullOrEmpty(teamServerProjectId))
			{
				Guid teamServerProjectIdGuid;
				if (!Guid.TryParse(teamServerProjectId, out teamServerProjectIdGuid))
				{
					ShowUsage("Team Server project ID is not a valid Guid.");
					return;
				}

				// Signed out, an info dialog is shown instead of opening the project.
				if (signInManager.IsUserSignedIn)
					projectOpenerUI.OpenSprintrProject(teamServerProjectId);
				else
					dialogs.Info("You have to be signed in to open a Team Server project.");
			}
		}

		/// <summary>
		/// Builds the usage text from a Problem line, the usage line and the option descriptions,
		/// and shows it as one info dialog.
		/// </summary>
		private void ShowUsage(string errorMessage)
		{
			var sw = new StringWriter();
			sw.WriteLine("Problem: " + errorMessage);
			sw.WriteLine();
			sw.WriteLine("Usage: Modeler.exe [OPTIONS] [FILEPATH]");
			sw.WriteLine();
			sw.WriteLine("Options:");
			sw.WriteLine(optionProvider.GetOptionsDescription());
			dialogs.Info(sw.ToString());
		}
	}
}
