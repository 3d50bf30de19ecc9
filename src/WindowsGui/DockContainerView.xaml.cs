/*
 * Hosts the dock site and serves as the view side of the dock manager. It routes the manager's
 * load and save layout requests through a layout serializer bound to DockSite, tells the manager
 * when the control has loaded, and binds to the injected dock container view model. Init only
 * forwards to the manager, which fills that view model with dockable windows.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Docking.Serialization;

using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui
{
  [Service]
  public partial class DockContainer : UserControl, IDockContainer
  {
    private readonly IDockControlManager dockControlManager;
    private readonly DockSiteLayoutSerializer siteLayoutSerializer;

    public DockContainer([NotNull] IDevSettingsProvider devSettingsProvider, [NotNull] IDockContainerViewModel dockContainerViewModel, [NotNull] IDockControlManager dockControlManager)
    {
      if (devSettingsProvider == null)
        throw new ArgumentNullException(nameof(devSettingsProvider));
      this.dockControlManager = dockControlManager ?? throw new ArgumentNullException(nameof(dockControlManager));

      InitializeComponent();

      // Layouts saved here hold only tool windows. Document windows named in a loaded layout are
      // created automatically.
      siteLayoutSerializer = new DockSiteLayoutSerializer
      {
        SerializationBehavior = DockSiteSerializationBehavior.ToolWindowsOnly,
        DocumentWindowDeserializationBehavior = DockingWindowDeserializationBehavior.AutoCreate
      };
      // The manager keeps the layout strings, and these handlers let it load or capture the
      // DockSite layout without holding a reference to this control.
      dockControlManager.RequestLoadLayout += LoadLayout;
      dockControlManager.RequestSaveLayout += SaveLayout;

      Loaded += (s, e) => dockControlManager.OnDockContainerLoaded();

      DataContext = dockContainerViewModel;

      if (devSettingsProvider.IsDevModeEnabled)
        new DocumentWindow(DockSite, "TestDocumentWindow", "Test Document", null, null).Open();
    }

    public void Init()
    {
      dockControlManager.Init();
    }

    private void LoadLayout(string layout)
    {
      siteLayoutSerializer.LoadFromString(layout, DockSite);
    }

    private string SaveLayout()
    {
      return siteLayoutSerializer.SaveToString(DockSite);
    }

    public UIElement GetElement()
    {
      return this;
    }
  }
}
