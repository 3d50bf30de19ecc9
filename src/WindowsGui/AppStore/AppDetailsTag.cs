using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zenranix.Modeler.AppStoreConnector.Proxies;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    /// <summary>A tag of an app on its details page, as a link.</summary>
    public class AppDetailsTag : UserControl
    {
        public AppDetailsTag(MxTag tag)
        {
            Content = new TextBlock { Text = tag.Name, TextDecorations = TextDecorations.Underline };
            Cursor = Cursors.Hand;
            MouseLeftButtonDown += (sender, e) => OnClick?.Invoke(tag);
        }

        public event Action<MxTag> OnClick;
    }
}
