/*
 * Describes the toolbox panel to the docking framework and supplies its content. The property
 * overrides return fixed values: the Id and both titles reuse ID, the toolbox is shown by default
 * at the left top side, 262 wide, and the menu entry sits at position 11. Init creates the Windows
 * Forms toolbox control, and GetElement wraps it so a WPF layout can host it.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Forms.Integration;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View;
using Zenranix.Modeler.Utility.Gui;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui
{
    [Service]
    class ToolboxControlProvider : DockableWindowProvider
    {
        public const string ID = "Toolbox";

        /// <summary>
        /// Stays null until Init runs, so GetElement called before Init returns a host with no
        /// child.
        /// </summary>
        private ToolboxControl toolboxControl;
        #region DockableWindowProvider Members

        public override string Id
        {
            get { return ID; }
        }

        public override string DockTitle
        {
            get { return ID; }
        }

        public override string TabTitle
        {
            get { return ID; }
        }

        public override string MenuItemTitle
        {
            get { return "&Toolbox"; }
        }

        public override int MenuItemPosition
        {
            get { return 11; }
        }

        public override Bitmap Icon
        {
            get { return null; }
        }

        public override bool DefaultIsVisible
        {
            get { return true; }
        }

        public override DefaultDockPosition DefaultDockPosition
        {
            get { return DefaultDockPosition.LeftTopSide; }
        }

        public override int DefaultDockWidth
        {
            get { return 262; }
        }

        public override int Order
        {
            get { return 1; }
        }

        public override void Init()
        {
            toolboxControl = new ToolboxControl();
            toolboxControl.Init(null);
        }

        public override UIElement GetElement()
        {
            // Each call builds a new host around the same control instance.
            return new WindowsFormsHost {Child = toolboxControl};
        }

        #endregion
    }
}
