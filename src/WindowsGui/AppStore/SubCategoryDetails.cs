using Zenranix.Modeler.AppStoreConnector;
using Zenranix.Modeler.AppStoreConnector.Proxies;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    /// <summary>The apps of one subcategory and privacy.</summary>
    public class SubCategoryDetails : AppListPage
    {
        /// <summary>
        /// The page title is the subcategory's name, and the apps come from the data source for
        /// this subcategory and privacy.
        /// </summary>
        public SubCategoryDetails(AppStoreGuiManager guiManager, MxSubcategory subcategory, PrivacyType privacyType)
            : base(guiManager, subcategory.Name)
        {
            ShowApps(guiManager.DataManager.GetSubcategoryDataSource(subcategory, privacyType), 0);
        }
    }
}
