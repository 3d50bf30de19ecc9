using System.Windows.Forms;

namespace Zenranix.Modeler.Utility
{
    public static class ApplicationUtil
    {
        /// <summary>
        /// True when one of this application's forms is the active window.
        /// </summary>
        public static bool ApplicationIsActivated()
        {
            return Form.ActiveForm != null;
        }
    }
}
