using System;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// Opens web pages in the user's browser.
    /// </summary>
    public static class BrowserUtil
    {
        /// <summary>
        /// Opens the url with the query parameter "modeler" added, holding the version of the
        /// Modeler, so the site knows which Modeler the visit comes from.
        /// </summary>
        public static void OpenUrlWithModelerQuery(string url)
        {
            var builder = new UriBuilder(url);
            var modelerQuery = "modeler=" + Uri.EscapeDataString(typeof(BrowserUtil).Assembly.GetName().Version.ToString());
            // UriBuilder.Query keeps the leading '?' when read, and adds one when set.
            builder.Query = string.IsNullOrEmpty(builder.Query) ? modelerQuery : builder.Query.Substring(1) + "&" + modelerQuery;
            ProcessUtil.OpenOnDesktop(builder.Uri.AbsoluteUri);
        }
    }
}
