/*
 * Builds the dockable tool windows from every registered provider and manages the dock layout as
 * strings. When a main form exists, reset, full-screen, toolbox and debugger calls go to it, and
 * project open and close handling does nothing. Otherwise the manager raises RequestLoadLayout and
 * RequestSaveLayout, which the dock container answers. Init fills the container and menu bar view
 * models, and OnDockContainerLoaded then captures the default layout. The layout is stored in
 * settings when a project closes and restored when one opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Guidance;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui
{
  [Service]
  internal class DockControlManager : IDockControlManager
  {
    private readonly IEnumerable<IDockableWindowProvider> dockableWindowProviders;
    private readonly IDockContainerViewModel dockContainerViewModel;
    private readonly IModelerSettingsManager modelerSettingsManager;
    private readonly IMenuBarViewModel menuBarViewModel;
    private readonly IDevSettingsProvider devSettingsProvider;

    [CanBeNull]
    private static IMainForm MainForm => ModelerGui.Instance.MainForm;

    /// <summary>
    /// Captured in OnDockContainerLoaded before the windows are hidden. ResetLayout loads it.
    /// </summary>
    private string defaultLayout;
    /// <summary>
    /// Non-null only while full screen is on. RaiseRequestLoadLayout clears it, so any layout load
    /// also ends full screen.
    /// </summary>
    private string preFullScreenLayout;

    public DockControlManager([NotNull] IEnumerable<IDockableWindowProvider> dockableWindowProviders,
      [NotNull] IDockContainerViewModel dockContainerViewModel, [NotNull] IProjectManager projectManager,
      [NotNull] IModelerSettingsManager modelerSettingsManager, [NotNull] IMenuBarViewModel menuBarViewModel,
      [NotNull] IDevSettingsProvider devSettingsProvider)
    {
      this.dockableWindowProviders = dockableWindowProviders ?? throw new ArgumentNullException(nameof(dockableWindowProviders));
      this.dockContainerViewModel = dockContainerViewModel ?? throw new ArgumentNullException(nameof(dockContainerViewModel));
      if (projectManager == null)
        throw new ArgumentNullException(nameof(projectManager));
      this.modelerSettingsManager = modelerSettingsManager ?? throw new ArgumentNullException(nameof(modelerSettingsManager));
      this.menuBarViewModel = menuBarViewModel ?? throw new ArgumentNullException(nameof(menuBarViewModel));
      this.devSettingsProvider = devSettingsProvider ?? throw new ArgumentNullException(nameof(devSettingsProvider));
      projectManager.ProjectOpened += (project, isNewProject) => OnProjectOpened();
      projectManager.ProjectClosed += (project, isModelerClosing) => OnProjectClosed();
    }

    private void OnProjectOpened()
    {
      if (MainForm != null)
        return;
      string layout = modelerSettingsManager.Settings.MainFormDockLayout;
      // A null or empty stored layout falls back to defaultLayout through ResetLayout.
      if (string.IsNullOrEmpty(layout))
      {
        ResetLayout();
        return;
      }
      RaiseRequestLoadLayout(layout);
    }

    private void OnProjectClosed()
    {
      if (MainForm != null)
        return;
      // While full screen is on, the layout saved before entering it is stored, so the next
      // project opens with windows shown. Full screen is then cleared and every window is hidden
      // until a project opens.
      modelerSettingsManager.Settings.MainFormDockLayout = preFullScreenLayout ?? RaiseRequestSaveLayout();
      preFullScreenLayout = null;
      HideAllDockableWindows();
    }

    public void Init()
    {
      // Providers are added sorted by DefaultDockPosition, then Order, both descending. The
      // provider with Id TestButtons is skipped unless dev mode is on.
      foreach (IDockableWindowProvider provider in dockableWindowProviders
        .OrderByDescending(p => p.DefaultDockPosition)
        .ThenByDescending(p => p.Order)
        .Where(p => devSettingsProvider.IsDevModeEnabled || p.Id != "TestButtons"))
      {
        provider.Init();
        DockableWindowViewModel dockableWindowViewModel = CreateDockableWindowViewModel(provider);
        dockContainerViewModel.AddDockableWindow(dockableWindowViewModel);
        foreach (IMenuItemViewModel menuItemViewModel in CreateMenuItemViewModels(provider, dockableWindowViewModel))
          menuBarViewModel.AddMenuItem(menuItemViewModel);
        // The lambdas capture the loop's own variables, so each provider's title and activation
        // events update only its own view model.
        provider.DockTitleChanged += () => dockableWindowViewModel.DockTitle = provider.DockTitle;
        provider.TabTitleChanged += () => dockableWindowViewModel.TabTitle = provider.TabTitle;
        provider.RequestActivation += () => dockableWindowViewModel.IsActive = true;
      }
    }

    private static DockableWindowViewModel CreateDockableWindowViewModel(IDockableWindowProvider provider)
    {
      return new DockableWindowViewModel
      {
        Id = provider.Id,
        DockTitle = provider.DockTitle,
        TabTitle = provider.TabTitle,
        TabIcon = provider.Icon?.FromBitmap(),
        IsVisible = provider.DefaultIsVisible,
        DefaultDockPosition = provider.DefaultDockPosition,
        DefaultDockWidth = provider.DefaultDockWidth,
        DefaultDockHeight = provider.DefaultDockHeight,
        Element = provider.GetElement()
      };
    }

    private static IEnumerable<IMenuItemViewModel> CreateMenuItemViewModels(IDockableWindowProvider provider,
      IDockableWindowViewModel dockableWindowViewModel)
    {
      // Each provider gets one View menu item that activates its window, followed by any extra
      // items it supplies.
      return new[]
        {
          new MenuItemViewModel
          {
            Menu = "View",
            Position = provider.MenuItemPosition,
            Text = provider.MenuItemTitle,
            Icon = provider.Icon,
            Action = () => dockableWindowViewModel.IsActive = true
          }
        }
        .Concat(provider.GetExtraMenuItems());
    }

    public void RebuildToolbox()
    {
      MainForm?.ToolboxControl.Rebuild();
    }

    public void OnDockContainerLoaded()
    {
      SetDefaultSelectedDockableWindows();
      // Saved after default selections are set and before all windows are hidden, so defaultLayout
      // keeps windows as their providers configure them.
      defaultLayout = RaiseRequestSaveLayout();
      HideAllDockableWindows();
    }

    private void SetDefaultSelectedDockableWindows()
    {
      foreach (IDockableWindowViewModel viewModel in dockContainerViewModel.DockableWindowViewModels)
      {
        // Single throws unless exactly one provider has this Id. The minimum is taken over all
        // providers at the same position, including any skipped by Init. Example: orders 3, 1 and
        // 5 at one position select only the order 1 window, and a tie selects every window with
        // the minimum.
        IDockableWindowProvider provider = dockableWindowProviders.Single(p => p.Id == viewModel.Id);
        int lowestOrder = dockableWindowProviders
          .Where(p => p.DefaultDockPosition == provider.DefaultDockPosition)
          .Min(p => p.Order);
        viewModel.IsSelected = provider.Order == lowestOrder;
      }
    }

    public void ActivateConsoleDock()
    {
      MainForm?.ActivateConsoleDock();
    }

    public void StopDebugging()
    {
      MainForm?.DebuggerControl.StopDebugging();
    }

    public void ResetLayout()
    {
      if (MainForm != null)
      {
        MainForm.ResetLayout();
        return;
      }
      RaiseRequestLoadLayout(defaultLayout);
    }

    public bool IsFullScreen => preFullScreenLayout != null;

    public void ToggleFullScreen()
    {
      if (MainForm != null)
      {
        MainForm.ToggleFullScreen();
        return;
      }
      // Leaving full screen reloads the saved layout, which also clears preFullScreenLayout
      // through RaiseRequestLoadLayout. Entering saves the current layout first and then hides all
      // windows.
      if (IsFullScreen)
      {
        RaiseRequestLoadLayout(preFullScreenLayout);
        return;
      }
      preFullScreenLayout = RaiseRequestSaveLayout();
      HideAllDockableWindows();
    }

    private void HideAllDockableWindows()
    {
      foreach (IDockableWindowViewModel viewModel in dockContainerViewModel.DockableWindowViewModels)
        viewModel.IsVisible = false;
    }

    private void RaiseRequestLoadLayout(string layout)
    {
      preFullScreenLayout = null;
      RequestLoadLayout?.Invoke(layout);
    }

    public event Action<string> RequestLoadLayout;

    public event Func<string> RequestSaveLayout;

    private string RaiseRequestSaveLayout()
    {
      // Returns null when no handler is attached. With several handlers, only the last one's
      // result is returned.
      return RequestSaveLayout?.Invoke();
    }
  }
}
