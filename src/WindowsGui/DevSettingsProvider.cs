/*
 * Decides at construction whether developer mode is on, and exposes the stored DTAP environment
 * override and impersonated version only while it is.
 */
using System;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui {
    [Service]
    internal class DevSettingsProvider : IDevSettingsProvider {
        private readonly ModelerSettings settings;

        public DevSettingsProvider([NotNull] IModelerSettingsManager modelerSettingsManager, [NotNull] Modeler.Utility.CommandLine.IOptionProvider optionProvider) {
            if (modelerSettingsManager == null) {
                throw new ArgumentNullException("modelerSettingsManager");
            }
            if (optionProvider == null) {
                throw new ArgumentNullException("optionProvider");
            }
            settings = modelerSettingsManager.Settings;
            // Dev mode is on if the stored setting asks for it, the dev-mode command-line option
            // was given, or Ctrl+Shift is held while this constructor runs; it is not re-evaluated
            // later.
            IsDevModeEnabled = settings.StartInDevMode ||  optionProvider.Options.IsOptionSpecified<CommandLine.DevModeOption>() || KeysUtil.CtrlShiftPressed();
        }

        public bool IsDevModeEnabled { get; private set; }

        public Option<DtapEnvironment> OverriddenDtapEnvironment {
            // Empty unless dev mode is on and the override flag is set, even when a
            // DtapEnvironment is stored.
            get { return Option.Conditionally(IsDevModeEnabled && settings.OverrideDtapEnvironment, settings.DtapEnvironment); }
        }

        public Option<string> ImpersonatedVersion {
            get { return Option.Conditionally(IsDevModeEnabled && settings.Impersonate, settings.ImpersonateVersion); }
        }
    }
}
