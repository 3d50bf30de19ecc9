using System.Windows.Forms;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// The state of the modifier keys right now, and the keys that open a context menu.
    /// </summary>
    public static class KeysUtil
    {
        public static bool ControlPressed()
        {
            return (Control.ModifierKeys & Keys.Control) == Keys.Control;
        }

        public static bool ShiftPressed()
        {
            return (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
        }

        public static bool CtrlShiftPressed()
        {
            return ControlPressed() && ShiftPressed();
        }

        /// <summary>
        /// The menu (Apps) key or Shift+F10.
        /// </summary>
        public static bool IsContextMenuKey(Keys keyData)
        {
            return (keyData & Keys.KeyCode) == Keys.Apps || keyData == (Keys.Shift | Keys.F10);
        }
    }
}
