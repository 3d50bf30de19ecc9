/*
 * Opens a url on the desktop as given, or through BrowserUtil with the Modeler version added as a
 * query parameter.
 */
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.UserManagement
{
    /// <summary>IUrlOpener over the user's browser (BrowserUtil).</summary>
    public class UrlOpener : IUrlOpener
    {
        public void OpenUrl(string url)
        {
            ProcessUtil.OpenOnDesktop(url);
        }

        public void OpenUrlWithModelerQuery(string url)
        {
            BrowserUtil.OpenUrlWithModelerQuery(url);
        }
    }
}
