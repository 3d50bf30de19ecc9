using System;
using System.Collections.Generic;
using Zenranix.Modeler.Utility.Grids;

namespace Zenranix.Modeler.Utility.Forms
{
    public partial interface IGroup
    {
        /// <summary>A grid of the rows getItems reads, configured by initGrid; height in pixels at 96 DPI.</summary>
        GridSpec<T> AddGrid<T>(string name, Func<IEnumerable<T>> getItems, Action<GridConfig<T>> initGrid, int height = 200);
    }

    public abstract partial class GroupSpec
    {
        public GridSpec<T> AddGrid<T>(string name, Func<IEnumerable<T>> getItems, Action<GridConfig<T>> initGrid, int height = 200)
        {
            return Add(new GridSpec<T>(name, getItems, initGrid, height));
        }
    }
}
