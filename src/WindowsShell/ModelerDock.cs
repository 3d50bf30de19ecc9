using TD.SandDock;

namespace Zenranix.Modeler.WindowsShell
{
    /// <summary>
    /// A dockable tool window of the main form that holds one ModelerDockControl.
    /// </summary>
    public class ModelerDock : DockableWindow
    {
    }
}
