using System;
using System.IO;
using NLog;
using Zenranix.Modeler.WindowsGui;

namespace Zenranix.Modeler.WindowsShell
{
    /// <summary>
    /// The shell's entry points: the splash screen shown while the modeler starts, and the container
    /// through which the shell's tabs reach the modeler.
    /// </summary>
    public static class WindowsModeler
    {
        static readonly Logger logger = LogManager.GetCurrentClassLogger();
        // Kept as object: a field of a WPF type would stop this class from loading where WPF can't.
        static object splash;

        public static IWindowsShellContainer Container { get; private set; }

        public static void Init(IWindowsShellContainer container)
        {
            Container = container;
        }

        /// <summary>
        /// Shows the WPF splash window; where WPF cannot be loaded (Mono) the start goes on without
        /// it.
        /// </summary>
        public static void OpenSplashScreen(string version)
        {
            try
            {
                ShowSplash(version);
            }
            catch (Exception e) when (e is FileNotFoundException || e is TypeLoadException)
            {
                logger.Info("No splash screen, WPF cannot be loaded: " + e.Message);
            }
        }

        public static void CloseSplashScreen()
        {
            if (splash == null)
                return;
            CloseSplash();
        }

        static void ShowSplash(string version)
        {
            var window = new SplashWindow(version);
            window.Show();
            splash = window;
        }

        static void CloseSplash()
        {
            ((SplashWindow) splash).ForceClose();
            splash = null;
        }
    }
}
