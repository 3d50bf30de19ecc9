/*
 * Decides at construction whether developer mode is on and exposes the dev-only settings
 * overrides. Developer mode is on when the settings ask for it, when the dev-mode command-line
 * switch was given, or when KeysUtil.CtrlShiftPressed reports true. The result is computed once,
 * so it stays fixed for the object's lifetime.
 */
using System;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.CommandLine;

namespace Zenranix.Modeler.WindowsGui.CommandLine
{
	[Service]
	internal class DevSettingsProvider : IDevSettingsProvider
	{
		private readonly ModelerSettings settings;

		public DevSettingsProvider([NotNull] IModelerSettingsManager modelerSettingsManager, [NotNull] IOptionProvider optionProvider)
		{
			if (modelerSettingsManager == null)
				throw new ArgumentNullException("modelerSettingsManager");

			if (optionProvider == null)
				throw new ArgumentNullException("optionProvider");

			settings = modelerSettingsManager.Settings;
			IsDevModeEnabled = settings.StartInDevMode || optionProvider.Options.IsOptionSpecified<DevModeOption>() || KeysUtil.CtrlShiftPressed();
		}

		public bool IsDevModeEnabled { get; }
		/// <summary>
		/// Both overrides give a value only when developer mode is on and the matching settings
		/// flag is set.
		/// </summary>
		public Option<DtapEnvironment> OverriddenDtapEnvironment => Option.Conditionally(IsDevModeEnabled && settings.OverrideDtapEnvironment, settings.DtapEnvironment);
		public Option<string> ImpersonatedVersion => Option.Conditionally(IsDevModeEnabled && settings.Impersonate, settings.ImpersonateVersion);
	}
}
