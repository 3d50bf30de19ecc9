/*
 * Read-only main window placement: position, size and window state.
 */
using System.Windows;

namespace Zenranix.Modeler.WindowsGui
{
    public interface IMainWindowViewModel
    {
        double Left { get; }
        double Top { get; }
        double Width { get; }
        double Height { get; }
        WindowState WindowState { get; }
    }
}
