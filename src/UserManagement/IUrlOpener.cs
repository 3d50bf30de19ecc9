namespace Zenranix.Modeler.UserManagement
{
    /// <summary>Opens web pages for the signed-in user.</summary>
    public interface IUrlOpener
    {
        void OpenUrl(string url);

        /// <summary>Opens the url with the Modeler's query added (see BrowserUtil.OpenUrlWithModelerQuery).</summary>
        void OpenUrlWithModelerQuery(string url);
    }
}
