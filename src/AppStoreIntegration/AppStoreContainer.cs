/*
 * Decides whether a downloaded App Store package may be imported, and hands it to the matching
 * type handler. A package's type and framework version are checked against a fixed table of
 * accepted major versions. CanImportApp adds a check for an open project, and ImportApp passes the
 * current project and the package info to the first imported handler for that type. The explicit
 * AppStoreConnector members copy the connector's HandlerInfo into this namespace's HandlerInfo and
 * then run the same three checks and import steps. The remaining members only forward sign-in,
 * credential, window and service values from ModelerGui.Instance.
 */
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WindowsShell;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.ComponentModel.Composition;
using Wintellect.PowerCollections;

namespace Zenranix.Modeler.AppStoreIntegration
{
    [Export(typeof(IPlugin))]
    public class AppStoreContainer : PluginBase<AppStoreContainer>, IAppStoreContainer, AppStoreConnector.IAppStoreAppImporter
    {
        /// <summary>
        /// Maps each app type to the version prefixes it accepts; Widget and Appearance accept two
        /// prefixes each, and Module accepts one.
        /// </summary>
        private readonly MultiDictionary<AppType, string> supportedVersions;

        public AppStoreContainer()
        {
            this.supportedVersions = new MultiDictionary<AppType, string>(true);
            this.supportedVersions.Add(AppType.Module, "5");
            this.supportedVersions.Add(AppType.Widget, "4");
            this.supportedVersions.Add(AppType.Widget, "5");
            this.supportedVersions.Add(AppType.Appearance, "4");
            this.supportedVersions.Add(AppType.Appearance, "5");
        }

        /// <summary>
        /// Filled by MEF composition with every exported IAppStoreTypeHandler, so this is only
        /// populated once the plugin has been composed.
        /// </summary>
        [UsedImplicitly, ImportMany]
        private IEnumerable<IAppStoreTypeHandler> Handlers { get; set; }

        #region IAppStoreContainer Members

        /// <summary>
        /// Types absent from the table, such as Project, pass without any version check. Listed
        /// types must first pass the general project-version check and then match a prefix.
        /// </summary>
        public Result IsAppCompatible(HandlerInfo info)
        {
            if (!this.supportedVersions.ContainsKey(info.Type))
            {
                // not an app
                return Result.Success();
            }

            // The general version check runs before the prefix test, so its message is reported in
            // preference to the prefix message.
            Result versionCheck = ModelerVersion.CheckProjectVersion(info.FrameworkVersion);
            if (versionCheck.Failed)
                return Result.Failure("{0} '{1}' cannot be downloaded, because {2}",
                    info.Type, info.Name, versionCheck.ErrorMessage);

            var supported = this.supportedVersions[info.Type].ToList();
            // The match is by string prefix: "5.2.1" passes for Widget through "5", and "3.0"
            // fails for every type in the table.
            if (supported.Any(s => info.FrameworkVersion.StartsWith(s)))
                return Result.Success();

            return Result.Failure("{0} '{1}' cannot be downloaded, because it was created with version {2} of the Modeler. " +
                "Only {0}s created with version {3} are supported. Please check if the 'All Versions' section contains a version supported by your modeler.",
                info.Type, info.Name, info.FrameworkVersion, string.Join(",", supported));
        }

        /// <summary>
        /// Compatibility is checked first, so an incompatible package is rejected even when a
        /// project is open.
        /// </summary>
        public Result CanImportApp(HandlerInfo info)
        {
            var result = IsAppCompatible(info);
            if (!result.Successful)
                return result;

            // These types can be imported with no open project; every other type, Module included,
            // needs one.
            switch (info.Type)
            {
                case AppType.Widget:
                case AppType.Appearance:
                case AppType.Project:
                    return Result.Success();
            }


            if (ModelerGui.Instance.Project == null)
            {
                return Result.Failure("Please open the project in which you want to import the app first.");
            }

            return Result.Success();
        }

        /// <summary>
        /// Runs no compatibility checks itself, so callers are expected to call CanImportApp first.
        /// The project passed on may be null for the types that do not need one.
        /// </summary>
        public void ImportApp(HandlerInfo info)
        {
            var project = ModelerGui.Instance.Project;
            // When several handlers declare the same type, only the first one enumerated is used.
            var handler = Handlers.FirstOrDefault(h => h.HandledType == info.Type);
            if (handler == null)
            {
                Dialogs.Info($"Packages of type '{info.Type.GetCaption()}' are not supported.");
                return;
            }
            
            // The handler reports whether the import worked. The success dialog is shown only when
            // it did and the caller did not ask to skip confirmation.
            var success = handler.Handle(project, info);
            if (success && !info.SkipConfirm)
            {
                Dialogs.Info("The app was successfully imported into your project.");
            }
        }

        public bool EnsureSignedInToMxID()
        {
            return ModelerGui.Instance.MxIDConnector.EnsureSignedIn(false);
        }

        public string MxIDUserName
        {
            get { return ModelerGui.Instance.MxIDConnector.UserName; }
        }

        public string MxIDPassword
        {
            get { return ModelerGui.Instance.MxIDConnector.Password; }
        }

        public Rectangle WindowBounds
        {
            get
            {
                return ModelerGui.Instance.MainForm.Bounds;
            }
        }

        public string ServiceName
        {
            get { return ModelerGui.Instance.AppStoreServiceName; }
        }
        #endregion

        #region IAppStoreAppImporter Members (the App Store views' apps, handled as the shell's)

        /// <summary>
        /// The connector-facing entry points convert their argument and delegate, so both
        /// interfaces share one set of rules.
        /// </summary>
        Result AppStoreConnector.IAppStoreAppImporter.IsAppCompatible(AppStoreConnector.HandlerInfo info)
        {
            return IsAppCompatible(ToHandlerInfo(info));
        }

        Result AppStoreConnector.IAppStoreAppImporter.CanImportApp(AppStoreConnector.HandlerInfo info)
        {
            return CanImportApp(ToHandlerInfo(info));
        }

        void AppStoreConnector.IAppStoreAppImporter.ImportApp(AppStoreConnector.HandlerInfo info)
        {
            ImportApp(ToHandlerInfo(info));
        }

        /// <summary>
        /// Copies eight fields one by one. SkipConfirm is not among them, so it keeps the value a
        /// new HandlerInfo starts with.
        /// </summary>
        private static HandlerInfo ToHandlerInfo(AppStoreConnector.HandlerInfo info)
        {
            return new HandlerInfo
            {
                Name = info.Name,
                AppId = info.AppId,
                VersionId = info.VersionId,
                DownloadId = info.DownloadId,
                Type = info.Type,
                FrameworkVersion = info.FrameworkVersion,
                FilePath = info.FilePath,
                AppFileName = info.AppFileName
            };
        }
        #endregion
    }
}
