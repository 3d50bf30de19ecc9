/*
 * Reads the startup arguments and opens a local project file, an App Store project or a Team
 * Server project, depending on which one of the three was given. HandleCommandLineOptions turns
 * any OptionException raised while parsing or validating into a usage dialog.
 * DoHandleCommandLineOptions does the parsing through the OptionSet built by GetOptionSet and
 * calls the matching IProjectOpener method.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Main;
using Mono.Options;

namespace Zenranix.Modeler
{
	public class CommandLineHandler
	{
		private readonly IProjectOpener projectOpener;
		private readonly IDialogs dialogs;

		internal CommandLineHandler(IProjectOpener projectOpener, IDialogs dialogs)
		{
			this.projectOpener = projectOpener;
			this.dialogs = dialogs;
		}

		public void HandleCommandLineOptions(bool signedIn, IEnumerable<string> args)
		{
			try
			{
				DoHandleCommandLineOptions(signedIn, args.ToList());
			}
			catch (OptionException ex)
			{
				var stringWriter = new StringWriter();
				stringWriter.WriteLine("Problem: " + ex.Message);
				stringWriter.WriteLine();
				stringWriter.WriteLine("Usage: Modeler.exe [OPTIONS] [FILEPATH]");
				stringWriter.WriteLine();
				stringWriter.WriteLine("Options:");
				// The option set is rebuilt with do-nothing setters here only so its option
				// descriptions can be written into the usage text.
				GetOptionSet(s => { }, s => { }).WriteOptionDescriptions(stringWriter);

				dialogs.Info(stringWriter.ToString());
			}
		}

		internal void DoHandleCommandLineOptions(bool signedIn, IList<string> args)
		{
			string appStoreAppId = null;
			string teamServerProjectId = null;

			var optionSet = GetOptionSet(v => { appStoreAppId = v; }, v => { teamServerProjectId = v; });
			// Parse runs the setters for recognised options and returns the leftover arguments,
			// which are taken as file paths.
			var remainingArgs = optionSet.Parse(args);

			// Empty arguments skip the check and open nothing. Otherwise exactly one source must
			// be given: a file path plus "--appstore=X" counts two and throws, and two bare paths
			// count zero and also throw.
			if (args.Count() != 0 &&
				(new[] { remainingArgs.Count == 1, !string.IsNullOrEmpty(appStoreAppId), !string.IsNullOrEmpty(teamServerProjectId) }.Count(b => b) != 1))
			{
				throw new OptionException("You can either specify a file name or an App Store app ID or a Team Server project ID.", "");
			}

			if (remainingArgs.Count == 1)
			{
				projectOpener.OpenProject(remainingArgs[0], false);
			}
			else if (!string.IsNullOrEmpty(appStoreAppId))
			{
				{ // check ID format
					Guid id;
					// The ID format is checked before sign-in, so a malformed ID is reported even
					// when the user is signed out.
					if (!Guid.TryParse(appStoreAppId, out id))
					{
						throw new OptionException("App Store app ID is not a valid Guid.", "appstore");
					}
				}

				if (signedIn)
				{
					projectOpener.OpenAppStoreProject(appStoreAppId);
				}
				else
				{
					dialogs.Info("You have to be signed in to open an App Store project.");
				}
			}
			else if (!string.IsNullOrEmpty(teamServerProjectId))
			{
				{ // check ID format
					Guid id;
					if (!Guid.TryParse(teamServerProjectId, out id))
					{
						throw new OptionException("Team Server project ID is not a valid Guid.", "teamserver");
					}
				}

				if (signedIn)
				{
					projectOpener.OpenTeamServerProject(teamServerProjectId);
				}
				else
				{
					dialogs.Info("You have to be signed in to open a Team Server project.");
				}
			}
		}

		private OptionSet GetOptionSet(Action<string> setAppStoreAppID, Action<string> setTeamServerProjectID)
		{
			// The trailing '=' makes each option require a value.
			var optionSet = new OptionSet
			    {
					{ "appstore=", "Open a project from the App Store.", setAppStoreAppID },
					{ "teamserver=", "Open a project from the Team Server.", setTeamServerProjectID }
			    };

			return optionSet;
		}
	}
}
