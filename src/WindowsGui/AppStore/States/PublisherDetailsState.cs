/*
 * Navigation state for a publisher page: it keeps the publisher type and number and passes both to
 * a PublisherDetails control, which the base class builds when content is first requested.
 */
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector.Proxies;

namespace Zenranix.Modeler.WindowsGui.AppStore.States
{
    public class PublisherDetailsState : AppStoreState
    {
        private readonly PublisherType publisherType;
        private readonly long publisherNumber;

        public PublisherDetailsState(AppStoreGuiManager guiManager, PublisherType publisherType, long publisherNumber)
            : base(guiManager)
        {
            this.publisherType = publisherType;
            this.publisherNumber = publisherNumber;
        }

        protected override UserControl CreateContentControl()
        {
            return new PublisherDetails(GuiManager, publisherType, publisherNumber);
        }
    }
}
