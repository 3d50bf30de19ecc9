namespace Zenranix.Modeler.WindowsGui
{
    using System;
    using Zenranix.Modeler.Plugins.Gui;
    using Zenranix.Modeler.Utility;
    using Zenranix.Modeler.WindowsShell;

    /// <summary>
    /// Initializes the WindowsShellContainer and registers it with Windows Shell.
    /// </summary>
    [Service]
    internal class WindowsShellContainerInitializer : GuiPluginBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WindowsShellContainerInitializer"/> class.
        /// </summary>
        /// <param name="windowsShellContainer">The windows shell container.</param>
        public WindowsShellContainerInitializer([NotNull]IWindowsShellContainer windowsShellContainer)
        {
            // Checked before Init so the shell is never registered with a null container.
            if (windowsShellContainer == null)
            {
                throw new ArgumentNullException("windowsShellContainer");
            }

            // Registration happens in the constructor, so the shell is connected as soon as the
            // container creates this plugin, before Init is called.
            WindowsModeler.Init(windowsShellContainer);
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Init()
        {
        }
    }
}
