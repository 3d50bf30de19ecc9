using System;
using System.Windows.Forms;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
    /// <summary>
    /// The document tab that shows an editor (a TabbedControl). The tab shows the editor's title
    /// and the image of the object it edits; when the tab goes away the editor is told it is closed.
    /// </summary>
    public class EditorTab : ModelerTab
    {
        private readonly TabbedControl tabbedControl;
        private bool shown;

        public EditorTab(TabbedControl tabbedControl)
        {
            this.tabbedControl = tabbedControl;
            Text = tabbedControl.TabTitle;
            TabImage = ImageRegistry.Get(tabbedControl.ViewedObject);
            tabbedControl.Dock = DockStyle.Fill;
            Controls.Add(tabbedControl);
        }

        public TabbedControl TabbedControl
        {
            get { return tabbedControl; }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // The editor is told once, the first time its tab is shown.
            if (Visible && !shown)
            {
                shown = true;
                tabbedControl.Shown();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !tabbedControl.IsDisposed)
                tabbedControl.Closed();
            base.Dispose(disposing);
        }
    }
}
