/*
 * Shared error and warning images, loaded once from the project resources.
 */
using System.Drawing;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.Common
{
    public static class CoreIcons
    {
        public static readonly Image Error = Resources.error;
        public static readonly Image Warning = Resources.warning;
    }
}
