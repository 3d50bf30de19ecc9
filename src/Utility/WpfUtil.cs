using System.Windows;
using System.Windows.Interop;

namespace Zenranix.Modeler.Utility
{
    public static class WpfUtil
    {
        /// <summary>
        /// Shows a WPF window as a modal dialog of a Windows Forms owner.
        /// </summary>
        public static bool? ShowDialog(System.Windows.Forms.IWin32Window owner, Window window)
        {
            new WindowInteropHelper(window).Owner = owner.Handle;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return window.ShowDialog();
        }
    }
}
