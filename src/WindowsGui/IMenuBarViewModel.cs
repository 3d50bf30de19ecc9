/*
 * Menu bar view model: a list of menu items plus AddMenuItem to extend it.
 */
using System.Collections.Generic;

namespace Zenranix.Modeler.WindowsGui
{
    public interface IMenuBarViewModel
    {
        IList<IMenuItemViewModel> MenuItemViewModels { get; }
        void AddMenuItem(IMenuItemViewModel menuItemViewModel);
    }
}
