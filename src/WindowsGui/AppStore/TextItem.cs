using System.Windows.Controls;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    /// <summary>Plain text between the items of an App Store page.</summary>
    public class TextItem : UserControl
    {
        public TextItem(AppStoreGuiManager guiManager, string text)
        {
            Content = new TextBlock { Text = text };
        }
    }
}
