using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// Flashes a form's taskbar button until it is activated, to draw the user's attention.
    /// </summary>
    public static class FlashWindow
    {
        [StructLayout(LayoutKind.Sequential)]
        struct FLASHWINFO
        {
            public uint cbSize;
            public IntPtr hwnd;
            public uint dwFlags;
            public uint uCount;
            public uint dwTimeout;
        }

        const uint FLASHW_ALL = 3;
        const uint FLASHW_TIMERNOFG = 12;

        [DllImport("user32.dll")]
        static extern bool FlashWindowEx(ref FLASHWINFO pwfi);

        public static void Flash(Form form)
        {
            // Only Windows has a taskbar to flash; elsewhere there is nothing to do.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return;
            var info = new FLASHWINFO { hwnd = form.Handle, dwFlags = FLASHW_ALL | FLASHW_TIMERNOFG, uCount = uint.MaxValue };
            info.cbSize = (uint)Marshal.SizeOf(info);
            FlashWindowEx(ref info);
        }
    }
}
