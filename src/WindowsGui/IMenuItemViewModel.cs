/*
 * One menu entry: its menu name, position, text, shortcut key, icon and the action it runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenranix.Modeler.WindowsGui
{
    public interface IMenuItemViewModel
    {
        string Menu { get; }
        int Position { get; }
        string Text { get; }
        Keys ShortcutKey { get; }
        Bitmap Icon { get; }
        Action Action { get; }
    }
}
