/*
 * Signs the user in when the application starts and then processes command line options. Init does
 * nothing.
 */
using System;

using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Plugins.Gui;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WindowsGui.CommandLine;

namespace Zenranix.Modeler.WindowsGui
{
  [Service]
  internal class MainGuiPlugin : GuiPluginBase
  {
    private readonly IApplicationManager applicationManager;
    private readonly IModelerSettingsManager modelerSettingsManager;
    private readonly ISignInUI signInUI;
    private readonly ICommandLineHandler commandLineHandler;

    public MainGuiPlugin(
      [NotNull] IApplicationManager applicationManager,
      [NotNull] IModelerSettingsManager modelerSettingsManager,
      [NotNull] ISignInUI signInUI,
      [NotNull] ICommandLineHandler commandLineHandler)
    {
      if (applicationManager == null)
        throw new ArgumentNullException(nameof(applicationManager));
      if (modelerSettingsManager == null)
        throw new ArgumentNullException(nameof(modelerSettingsManager));
      if (signInUI == null)
        throw new ArgumentNullException(nameof(signInUI));
      if (commandLineHandler == null)
        throw new ArgumentNullException(nameof(commandLineHandler));

      this.applicationManager = applicationManager;
      this.modelerSettingsManager = modelerSettingsManager;
      this.signInUI = signInUI;
      this.commandLineHandler = commandLineHandler;

      applicationManager.Started += OnModelerStarted;
    }

    private void OnModelerStarted()
    {
      // With no stored user name, sign-in runs silently, and a failure closes the application
      // before command line options are handled. With a stored name, a failed sign-in still
      // reaches HandleCommandLineOptions. Example: an empty name and a false result from
      // SignInUsingStoredCredentials lead to Close, while a non-empty name and the same false
      // result continue.
      bool isEmpty = string.IsNullOrEmpty(modelerSettingsManager.Settings.MxIDUserName);
      if (!signInUI.SignInUsingStoredCredentials(silent: isEmpty) && isEmpty)
      {
        applicationManager.Close();
        return;
      }
      commandLineHandler.HandleCommandLineOptions();
    }

    public override void Init()
    {
    }
  }
}
