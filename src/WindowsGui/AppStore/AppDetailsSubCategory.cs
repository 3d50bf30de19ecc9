using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zenranix.Modeler.AppStoreConnector.Proxies;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    /// <summary>A subcategory of an app on its details page, as a link, followed by a comma unless it is the last.</summary>
    public class AppDetailsSubCategory : UserControl
    {
        public AppDetailsSubCategory(MxSubcategory subcategory, bool isLast)
        {
            var link = new TextBlock { Text = subcategory.Name, TextDecorations = TextDecorations.Underline, Cursor = Cursors.Hand };
            link.MouseLeftButtonDown += (sender, e) => OnClick?.Invoke(subcategory);
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(link);
            if (!isLast)
                panel.Children.Add(new TextBlock { Text = ", " });
            Content = panel;
        }

        public event Action<MxSubcategory> OnClick;
    }
}
