using System;
using System.Diagnostics;

namespace Zenranix.Modeler.Utility
{
    public static class ProcessUtil
    {
        /// <summary>
        /// Starts the process; the action runs (on a pool thread) once the process has exited.
        /// </summary>
        public static void Start(Process process, Action onExited)
        {
            process.EnableRaisingEvents = true;
            process.Exited += (sender, e) => onExited();
            process.Start();
        }

        /// <summary>
        /// Hands a web address or a folder to the desktop (Debian's xdg-open), which opens it in the
        /// browser or the file manager.
        /// </summary>
        public static void OpenOnDesktop(string target)
        {
            Process.Start("xdg-open", "\"" + target + "\"");
        }
    }
}
