using Zenranix.Modeler.AppStoreConnector.Proxies;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    /// <summary>The apps with one tag.</summary>
    public class TagDetails : AppListPage
    {
        /// <summary>
        /// The title quotes the tag's name, and the apps come from the tag's own data source.
        /// </summary>
        public TagDetails(AppStoreGuiManager guiManager, MxTag tag)
            : base(guiManager, string.Format("Apps tagged '{0}'", tag.Name))
        {
            ShowApps(guiManager.DataManager.GetTagDataSource(tag), 0);
        }
    }
}
