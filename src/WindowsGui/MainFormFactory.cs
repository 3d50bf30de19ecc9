/*
 * Builds the main window from five collaborators captured once at construction. Each
 * CreateMainForm call passes the same stored instances to a new MainForm, so any forms it creates
 * share them.
 */
using System;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Plugins.Gui;
using Zenranix.Modeler.Runners;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Deployment;

namespace Zenranix.Modeler.WindowsGui
{
  internal class MainFormFactory : IMainFormFactory
  {
    private readonly IModelerGui modelerGui;
    private readonly IGuiPluginManager guiPluginManager;
    private readonly IRunProjectPlugin runProjectPlugin;
    private readonly IRunMenuProvider runMenuProvider;
    private readonly IDeployer deployer;

    /// <summary>
    /// Rejects any null argument up front with an ArgumentNullException naming the parameter, so
    /// every field is non-null for every later CreateMainForm call.
    /// </summary>
    public MainFormFactory([NotNull] IModelerGui modelerGui, [NotNull] IGuiPluginManager guiPluginManager, [NotNull] IRunProjectPlugin runProjectPlugin, [NotNull] IRunMenuProvider runMenuProvider, [NotNull] IDeployer deployer)
    {
      if (modelerGui == null)
        throw new ArgumentNullException("modelerGui");
      if (guiPluginManager == null)
        throw new ArgumentNullException("guiPluginManager");
      if (runProjectPlugin == null)
        throw new ArgumentNullException("runProjectPlugin");
      if (runMenuProvider == null)
        throw new ArgumentNullException("runMenuProvider");
      if (deployer == null)
        throw new ArgumentNullException("deployer");

      this.modelerGui = modelerGui;
      this.guiPluginManager = guiPluginManager;
      this.runProjectPlugin = runProjectPlugin;
      this.runMenuProvider = runMenuProvider;
      this.deployer = deployer;
    }

    /// <summary>
    /// Nothing is cached: each call returns a fresh MainForm that the caller must show and own.
    /// </summary>
    public IMainForm CreateMainForm()
    {
      return new MainForm(this.modelerGui, this.guiPluginManager, this.runProjectPlugin, this.runMenuProvider, this.deployer);
    }
  }
}
