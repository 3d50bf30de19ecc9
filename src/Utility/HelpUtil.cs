namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// Opens the pages of the online documentation.
    /// </summary>
    public static class HelpUtil
    {
        /// <summary>
        /// The documentation site; page names are appended as they are (e.g. "Team+Server+FAQ").
        /// </summary>
        private const string HelpBaseUrl = "https://docs.example/";

        /// <summary>
        /// Opens the named help page in the browser; an empty name opens the start page.
        /// </summary>
        public static void OpenHelpPage(string pageName)
        {
            BrowserUtil.OpenUrlWithModelerQuery(HelpBaseUrl + pageName);
        }
    }
}
