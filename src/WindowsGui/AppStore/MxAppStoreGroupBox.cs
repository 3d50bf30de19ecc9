using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector.DataSources;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Logging;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    /// <summary>
    /// A group of App Store items (apps, reviews) read from a paged data source in the background
    /// and shown as a list or as tiles.
    /// </summary>
    public class MxAppStoreGroupBox : GroupBox
    {
        private static readonly ILogger logger = LogManager.GetCurrentClassLogger();

        public MxAppStoreGroupBox()
        {
            IsEmpty = true;
        }

        /// <summary>Raised when the items of an Init have been read and shown.</summary>
        public event Action DataLoaded;

        /// <summary>True until items have been read, and when the data source had none.</summary>
        public bool IsEmpty { get; private set; }

        /// <summary>
        /// Replaces the shown items by those of the data source, made into controls by createItem.
        /// numberOfPages limits the pages read; 0 reads them all.
        /// </summary>
        public void Init<T>(IAppStoreDataSource<T> dataSource, Func<T, Control> createItem, MxAppStoreGroupBoxStyle style, int numberOfPages)
        {
            Panel panel;
            if (style == MxAppStoreGroupBoxStyle.Tile)
                panel = new WrapPanel();
            else
                panel = new StackPanel();
            panel.Children.Add(new TextBlock { Text = "Loading..." });
            Content = panel;
            IsEmpty = true;

            BackgroundUtil.Do(
                () => ReadObjects(dataSource, numberOfPages),
                objects =>
                {
                    // A later Init has replaced the panel; its own load shows its items.
                    if (Content != panel)
                        return;
                    panel.Children.Clear();
                    foreach (var o in objects)
                        panel.Children.Add(createItem(o));
                    IsEmpty = objects.Count == 0;
                    DataLoaded?.Invoke();
                },
                e =>
                {
                    LoggerUtil.InfoException(logger, "An error occurred while reading from the App Store.", e);
                    if (Content != panel)
                        return;
                    panel.Children.Clear();
                    panel.Children.Add(new TextBlock { Text = "Unable to connect to the Zenranix AppStore." });
                });
        }

        private static List<T> ReadObjects<T>(IAppStoreDataSource<T> dataSource, int numberOfPages)
        {
            var pages = dataSource.GetNumberOfPages();
            if (numberOfPages > 0)
                pages = Math.Min(pages, numberOfPages);
            var objects = new List<T>();
            for (var page = 0; page < pages; page++)
                objects.AddRange(dataSource.GetObjects(page));
            return objects.ToList();
        }
    }
}
