/*
 * View model for a docked window: its id, titles and tab icon, the settable active, visible and
 * selected flags, the default position and size, and the hosted element.
 */
using System.Windows;
using System.Windows.Media;
using Zenranix.Modeler.Core.Gui;

namespace Zenranix.Modeler.WindowsGui
{
    public interface IDockableWindowViewModel
    {
        string Id { get; }
        string DockTitle { get; }
        string TabTitle { get; }
        bool IsActive { get; set; }
        ImageSource TabIcon { get; }
        bool IsVisible { get; set; }
        bool IsSelected { get; set; }
        DefaultDockPosition DefaultDockPosition { get; }
        Size DefaultSize { get; }
        UIElement Element { get; }
    }
}
