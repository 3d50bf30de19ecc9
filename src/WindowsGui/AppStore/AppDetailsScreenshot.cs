using System.Windows;
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    /// <summary>A screenshot on an app's details page.</summary>
    public class AppDetailsScreenshot : UserControl
    {
        public AppDetailsScreenshot(MxScreenshot screenshot)
        {
            Content = new Image { Source = screenshot.Image, Height = 150, Margin = new Thickness(0, 0, 10, 0) };
        }
    }
}
