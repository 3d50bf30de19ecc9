using System;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// A context menu built for one showing: once it has closed (and the clicked item has run) it
    /// disposes itself with its items.
    /// </summary>
    public class SingleUseContextMenuStrip : ContextMenuStrip
    {
        protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
        {
            base.OnClosed(e);
            // The clicked item's handler runs after Closed, so disposal waits for the message loop.
            if (IsHandleCreated)
                BeginInvoke((Action)Dispose);
            else
                Dispose();
        }
    }
}
