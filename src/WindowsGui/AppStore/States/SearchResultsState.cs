/*
 * Search results state: it holds the search text and the privacy filter chosen with it, and the
 * SearchResults control built on first request receives only the text.
 */
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector;

namespace Zenranix.Modeler.WindowsGui.AppStore.States
{
    public class SearchResultsState : AppStoreState
    {
        private readonly string searchString;

        public SearchResultsState(AppStoreGuiManager guiManager, string searchString, PrivacyType privacyType)
            : base(guiManager)
        {
            this.searchString = searchString;
            this.privacyType = privacyType;
        }

        protected override UserControl CreateContentControl()
        {
            return new SearchResults(GuiManager, searchString);
        }
    }
}
