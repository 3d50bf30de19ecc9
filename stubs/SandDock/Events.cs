// Stand-in written for this project: the enums, event arguments and delegates of the SandDock docking library
// (TD.SandDock), with only what the program uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TD.SandDock
{
    /// <summary>Where a dock control is shown; None while it is closed.</summary>
    public enum DockSituation
    {
        None,
        Docked,
        Document,
        Floating
    }

    /// <summary>What Close does with a dock control after it is taken off the screen.</summary>
    public enum DockControlCloseAction
    {
        HideOnly,
        Dispose
    }

    /// <summary>DropDown puts a button on the document strip that raises ShowActiveFilesList.</summary>
    public enum DocumentOverflowMode
    {
        None,
        DropDown
    }

    public enum WindowOpenMethod
    {
        OnScreenActivate
    }

    public class DockControlEventArgs : EventArgs
    {
        internal DockControlEventArgs(DockControl dockControl)
        {
            DockControl = dockControl;
        }

        public DockControl DockControl { get; private set; }
    }

    public class DockControlClosingEventArgs : CancelEventArgs
    {
        internal DockControlClosingEventArgs(DockControl dockControl)
        {
            DockControl = dockControl;
        }

        public DockControl DockControl { get; private set; }
    }

    /// <summary>Position is in client coordinates of DockControl.</summary>
    public class ShowControlContextMenuEventArgs : DockControlEventArgs
    {
        internal ShowControlContextMenuEventArgs(DockControl dockControl, Point position) : base(dockControl)
        {
            Position = position;
        }

        public Point Position { get; private set; }
    }

    /// <summary>Windows are the open documents; Position is in client coordinates of Control.</summary>
    public class ActiveFilesListEventArgs : EventArgs
    {
        internal ActiveFilesListEventArgs(DockControl[] windows, Control control, Point position)
        {
            Windows = windows;
            Control = control;
            Position = position;
        }

        public DockControl[] Windows { get; private set; }
        public Control Control { get; private set; }
        public Point Position { get; private set; }
    }

    public delegate void DockControlEventHandler(object sender, DockControlEventArgs e);
    public delegate void DockControlClosingEventHandler(object sender, DockControlClosingEventArgs e);
    public delegate void ShowControlContextMenuEventHandler(object sender, ShowControlContextMenuEventArgs e);
    public delegate void ActiveFilesListEventHandler(object sender, ActiveFilesListEventArgs e);
}
