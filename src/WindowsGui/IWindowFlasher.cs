/*
 * Contract for flashing a given WPF window.
 */
using System.Windows;

namespace Zenranix.Modeler.WindowsGui
{
    public interface IWindowFlasher
    {
        void FlashWindow(Window window);
    }
}
