/*
 * Dock container contract: an Init step plus the UI element to host.
 */
using System.Windows;

namespace Zenranix.Modeler.WindowsGui
{
    public interface IDockContainer
    {
        void Init();
        UIElement GetElement();
    }
}
