using TD.SandDock;

namespace Zenranix.Modeler.Common
{
    /// <summary>
    /// A tab in the document area of the main window: an editor (EditorTab), a plugin's tab or the
    /// App Store. The main window offers its tab menu (save, close, close all but this) for these.
    /// </summary>
    public class ModelerTab : UserTabbedDocument
    {
    }
}
