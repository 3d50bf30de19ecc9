using System.Drawing;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// The shared images of the utility layer that menus use (FolderBaseNode's "Add > Document" item).
    /// </summary>
    public static class UtilityIcons
    {
        public static Image New
        {
            get { return Resources.New; }
        }
    }
}
