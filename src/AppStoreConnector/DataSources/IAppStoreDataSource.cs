/*
 * A paged listing: callers ask for the page count, then read each page's objects by number.
 */
using System.Collections.Generic;

namespace Zenranix.Modeler.AppStoreConnector.DataSources
{
    /// <summary>A paged App Store listing.</summary>
    public interface IAppStoreDataSource<T>
    {
        int GetNumberOfPages();
        IEnumerable<T> GetObjects(int page);
    }
}
