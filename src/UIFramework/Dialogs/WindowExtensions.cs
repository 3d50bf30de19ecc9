using System.Windows;

namespace Zenranix.Modeler.UIFramework.Dialogs
{
    /// <summary>Showing WPF windows as the Modeler's dialogs.</summary>
    public static class WindowExtensions
    {
        /// <summary>Shows the window modally over the main form; the window's DialogResult.</summary>
        public static bool? ShowAsModalDialog(this Window window)
        {
            return Utility.Dialogs.ShowAsModalDialog(window);
        }
    }
}
