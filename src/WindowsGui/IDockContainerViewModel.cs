/*
 * Dock container view model: a list of dockable window view models that AddDockableWindow extends.
 */
using System.Collections.Generic;

namespace Zenranix.Modeler.WindowsGui
{
    public interface IDockContainerViewModel
    {
        IList<IDockableWindowViewModel> DockableWindowViewModels { get; }
        void AddDockableWindow(IDockableWindowViewModel dockableWindowViewModel);
    }
}
