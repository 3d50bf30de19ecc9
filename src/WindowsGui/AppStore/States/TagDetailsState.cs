/*
 * Tag page state: it keeps the tag and builds a TagDetails control for it the first time content
 * is requested.
 */
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector.Proxies;

namespace Zenranix.Modeler.WindowsGui.AppStore.States
{
    public class TagDetailsState : AppStoreState
    {
        private readonly MxTag tag;

        public TagDetailsState(AppStoreGuiManager guiManager, MxTag tag) : base(guiManager)
        {
            this.tag = tag;
        }

        protected override UserControl CreateContentControl()
        {
            return new TagDetails(GuiManager, tag);
        }
    }
}
