/*
 * Supplies extra tool-strip items for a context menu opened in a given editor at a given point.
 */
namespace Zenranix.Modeler.Common
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    public interface IContextMenu
    {
        List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location);
    }
}
