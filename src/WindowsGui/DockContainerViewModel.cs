/*
 * Holds the list of dockable window view models that the dock container binds to.
 * AddDockableWindow appends in call order and does not reject duplicates.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui
{
  [Service]
  internal class DockContainerViewModel : ViewModel, IDockContainerViewModel
  {
    public IList<IDockableWindowViewModel> DockableWindowViewModels { get; }

    public DockContainerViewModel()
    {
      DockableWindowViewModels = new List<IDockableWindowViewModel>();
    }

    public void AddDockableWindow(IDockableWindowViewModel dockableWindowViewModel)
    {
      DockableWindowViewModels.Add(dockableWindowViewModel);
    }
  }
}
