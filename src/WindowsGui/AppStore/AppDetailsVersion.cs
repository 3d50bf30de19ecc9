using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zenranix.Modeler.AppStoreConnector;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    /// <summary>
    /// One version in the 'All versions' list of an app: its number, Modeler version and date, and
    /// a link that downloads and imports this version.
    /// </summary>
    public class AppDetailsVersion : UserControl
    {
        public AppDetailsVersion(AppStoreGuiManager guiManager, WindowsShell.MxVersion version)
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 4) };
            panel.Children.Add(new TextBlock { Text = version.Version, Width = 100 });
            panel.Children.Add(new TextBlock { Text = "Zenranix " + version.FrameworkVersion, Width = 120 });
            panel.Children.Add(new TextBlock { Text = version.PublishDate.ToShortDateString(), Width = 100 });
            var download = new TextBlock { Text = "Download", TextDecorations = TextDecorations.Underline, Cursor = Cursors.Hand };
            download.MouseLeftButtonDown += (sender, e) => guiManager.Downloader.Download(new HandlerInfo
            {
                Name = version.Name,
                AppId = version.AppId,
                VersionId = version.VersionId,
                DownloadId = version.VersionId,
                Type = version.Type,
                FrameworkVersion = version.FrameworkVersion
            });
            panel.Children.Add(download);
            Content = panel;
        }
    }
}
