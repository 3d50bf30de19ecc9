/*
 * Describes one dockable window: its id, dock and tab titles, menu entry text and position, icon,
 * default visibility, placement and size, and order. Init and GetElement supply the content,
 * GetExtraMenuItems adds menu entries, and the events report activation requests and title
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui
{
    [RegisterAll]
    public interface IDockableWindowProvider
    {
        string Id { get; }
        string DockTitle { get; }
        string TabTitle { get; }
        string MenuItemTitle { get; }
        int MenuItemPosition { get; }
        Bitmap Icon { get; }
        bool DefaultIsVisible { get; }
        DefaultDockPosition DefaultDockPosition { get; }
        int DefaultDockWidth { get; }
        int DefaultDockHeight { get; }
        int Order { get; }

        void Init();
        UIElement GetElement();
        IEnumerable<IMenuItemViewModel> GetExtraMenuItems();

        event Action RequestActivation;
        event Action DockTitleChanged;
        event Action TabTitleChanged;
    }
}
