using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    /// <summary>An app in an App Store listing: its name and type; a click opens its details.</summary>
    public class AppOverviewItem : UserControl
    {
        public AppOverviewItem(AppStoreGuiManager guiManager, WindowsShell.MxAppOverview app)
        {
            var panel = new StackPanel { Margin = new Thickness(5), Width = 180 };
            panel.Children.Add(new TextBlock { Text = app.Name, FontWeight = FontWeights.Bold, TextWrapping = TextWrapping.Wrap, TextDecorations = TextDecorations.Underline });
            panel.Children.Add(new TextBlock { Text = app.Type.GetCaption() });
            Content = panel;
            Cursor = Cursors.Hand;
            MouseLeftButtonDown += (sender, e) => guiManager.OpenApp(app.AppId);
        }
    }
}
