using System.Windows;
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector.Proxies;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    /// <summary>A review on an app's details page: its rating as stars, the reviewer and the text.</summary>
    public class AppDetailsComment : UserControl
    {
        public AppDetailsComment(AppStoreGuiManager guiManager, MxReview review)
        {
            var panel = new StackPanel { Margin = new Thickness(0, 0, 0, 8) };
            panel.Children.Add(new TextBlock { Text = new string('\u2605', review.Rating) + new string('\u2606', 5 - review.Rating) + "  " + review.UserName });
            panel.Children.Add(new TextBlock { Text = review.Text, TextWrapping = TextWrapping.Wrap });
            Content = panel;
        }
    }
}
