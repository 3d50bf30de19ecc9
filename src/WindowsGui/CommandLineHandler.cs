/*
 * Opens at most one project chosen on the command line: a file path, an App Store app or a Team
 * Server project. A parse error, more than one source, or an ID that is not a GUID shows a usage
 * dialog that includes the option descriptions. Opening by ID also needs a signed-in user;
 * otherwise an info dialog explains why. When no source is given, the method returns without doing
 * anything.
 */
using System;
using System.IO;
using System.Linq;
using Zenranix.Modeler.MxIDConnector;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui
{
    public interface ICommandLineHandler
    {
        void HandleCommandLineOptions();
    }

    /// <summary>
    /// The composition root registers [Service] classes as singletons, so this class becomes the
    /// single implementation of ICommandLineHandler.
    /// </summary>
    [Service]
    internal class CommandLineHandler : ICommandLineHandler
    {
        private readonly Main.IProjectOpener projectOpener;
        private readonly Core.Gui.IDialogs dialogs;
        private readonly Core.Gui.IOptionProvider optionProvider;
        private readonly IMxIDConnector mxIDConnector;

        public CommandLineHandler(
            [NotNull] Main.IProjectOpener projectOpener,
            [NotNull] Core.Gui.IDialogs dialogs,
            [NotNull] Core.Gui.IOptionProvider optionProvider,
            [NotNull] IMxIDConnector mxIDConnector)
        {
            // Null dependencies fail here at construction, not later inside
            // HandleCommandLineOptions.
            if (projectOpener == null) throw new ArgumentNullException("projectOpener");
            if (dialogs == null) throw new ArgumentNullException("dialogs");
            if (optionProvider == null) throw new ArgumentNullException("optionProvider");
            if (mxIDConnector == null) throw new ArgumentNullException("mxIDConnector");

            this.projectOpener = projectOpener;
            this.dialogs = dialogs;
            this.optionProvider = optionProvider;
            this.mxIDConnector = mxIDConnector;
        }

        public void HandleCommandLineOptions()
        {
            // A non-null Exception means parsing failed, so Options is never read in that case.
            if (optionProvider.Exception != null)
            {
                ShowUsage(optionProvider.Exception.Message);
                return;
            }

            var options = optionProvider.Options;

            var appStoreAppId = options.AppStoreAppId;
            var teamServerProjectId = options.TeamServerProjectId;

            // Counts how many sources are set. For example, a file path plus an app ID gives two
            // true flags, a count of 2, and a usage message. Two positional arguments are also
            // rejected.
            if (options.Extra.Count > 1 ||
                new[] { options.Extra.Count == 1, !String.IsNullOrEmpty(appStoreAppId), !String.IsNullOrEmpty(teamServerProjectId) }.Count(b => b) > 1)
            {
                ShowUsage("You can either specify a file name or an App Store app ID or a Team Server project ID.");
                return;
            }

            if (options.Extra.Count == 1)
            {
                // Extra holds the positional arguments; after the checks above there is exactly
                // one.
                projectOpener.OpenFileProject(options.Extra[0]);
                return;
            }

            if (!String.IsNullOrEmpty(appStoreAppId))
            {
                Guid appStoreUuid;
                // The parsed Guid only validates the input; the original string is what gets
                // passed to the opener.
                if (!Guid.TryParse(appStoreAppId, out appStoreUuid))
                {
                    ShowUsage("App Store app ID is not a valid Guid.");
                    return;
                }

                // Sign-in is checked only after the ID is valid, so a bad ID always produces a
                // usage message, even when signed out.
                if (mxIDConnector.IsUserSignedIn)
                    projectOpener.OpenAppStoreProject(appStoreAppId);
                else
                    dialogs.Info("You have to be signed in to open an App Store project.");
                return;
            }

            if (!String.IsNullOrEmpty(teamServerProjectId))
            {
                Guid teamServerProjectUuid;
                if (!Guid.TryParse(teamServerProjectId, out teamServerProjectUuid))
                {
                    ShowUsage("Team Server project ID is not a valid Guid.");
                    return;
                }

                if (mxIDConnector.IsUserSignedIn)
                    projectOpener.OpenTeamServerProject(teamServerProjectId);
                else
                    dialogs.Info("You have to be signed in to open a Team Server project.");
                return;
            }
        }

        private void ShowUsage(string errorMessage)
        {
            // Builds the whole text first, so the user sees one dialog rather than several.
            var writer = new StringWriter();
            writer.WriteLine("Problem: " + errorMessage);
            writer.WriteLine();
            writer.WriteLine("Usage: Modeler.exe [OPTIONS] [FILEPATH]");
            writer.WriteLine();
            writer.WriteLine("Options:");
            writer.WriteLine(optionProvider.GetOptionsDescription());
            dialogs.Info(writer.ToString());
        }
    }

}
