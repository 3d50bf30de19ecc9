using System;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// A tool strip that can take a click while its window is inactive (ClickThrough: the click
    /// that activates the window also presses the button) and that can leave items unhighlighted
    /// under the mouse while its window has no focus (SuppressHighlighting).
    /// </summary>
    public class ToolStripEx : ToolStrip
    {
        public bool ClickThrough { get; set; }

        public bool SuppressHighlighting { get; set; } = true;

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            ToolStripMessages.ApplyClickThrough(ClickThrough, ref m);
        }

        protected override void OnMouseMove(MouseEventArgs mea)
        {
            if (ToolStripMessages.Suppress(this, SuppressHighlighting))
                return;
            base.OnMouseMove(mea);
        }
    }

    /// <summary>The menu strip counterpart of ToolStripEx.</summary>
    public class MenuStripEx : MenuStrip
    {
        public bool ClickThrough { get; set; }

        public bool SuppressHighlighting { get; set; } = true;

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            ToolStripMessages.ApplyClickThrough(ClickThrough, ref m);
        }

        protected override void OnMouseMove(MouseEventArgs mea)
        {
            if (ToolStripMessages.Suppress(this, SuppressHighlighting))
                return;
            base.OnMouseMove(mea);
        }
    }

    internal static class ToolStripMessages
    {
        private const int WM_MOUSEACTIVATE = 0x21;
        private const int MA_ACTIVATE = 1;
        private const int MA_ACTIVATEANDEAT = 2;

        /// <summary>
        /// Windows answers a click on an inactive window with "activate and eat"; with click-through
        /// the click is passed on to the strip.
        /// </summary>
        internal static void ApplyClickThrough(bool clickThrough, ref Message m)
        {
            if (clickThrough && m.Msg == WM_MOUSEACTIVATE && m.Result == (IntPtr)MA_ACTIVATEANDEAT)
                m.Result = (IntPtr)MA_ACTIVATE;
        }

        internal static bool Suppress(Control strip, bool suppressHighlighting)
        {
            if (!suppressHighlighting)
                return false;
            var top = strip.TopLevelControl;
            return top != null && !top.ContainsFocus;
        }
    }
}
