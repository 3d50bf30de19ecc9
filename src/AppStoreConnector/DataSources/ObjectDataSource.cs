using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenranix.Modeler.AppStoreConnector.DataSources
{
    /// <summary>
    /// A listing of objects that are at hand already: one page holding all of them. The objects are
    /// taken when the page is read.
    /// </summary>
    public class ObjectDataSource<T> : IAppStoreDataSource<T>
    {
        private readonly Func<IEnumerable<T>> getObjects;

        public ObjectDataSource(Func<IEnumerable<T>> getObjects)
        {
            this.getObjects = getObjects;
        }

        public int GetNumberOfPages()
        {
            return 1;
        }

        public IEnumerable<T> GetObjects(int page)
        {
            return page == 0 ? getObjects().ToList() : new List<T>();
        }
    }
}
