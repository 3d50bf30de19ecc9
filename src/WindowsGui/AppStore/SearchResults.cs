namespace Zenranix.Modeler.WindowsGui.AppStore
{
    /// <summary>The apps whose name or description contains the searched text.</summary>
    public class SearchResults : AppListPage
    {
        public SearchResults(AppStoreGuiManager guiManager, string searchString)
            : base(guiManager, string.Format("Search results for '{0}'", searchString))
        {
            ShowApps(guiManager.DataManager.GetSearchDataSource(searchString), 0);
        }
    }
}
