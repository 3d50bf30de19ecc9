using System;
using System.Collections.Generic;

namespace Zenranix.Modeler.Utility.Grids
{
    public partial class GridToolButton<T>
    {
        /// <summary>
        /// An extra condition on the selection; a failed result disables the button and its message
        /// becomes the button's tool tip.
        /// </summary>
        public GridToolButton<T> Enabled(Func<List<T>, Result> enabledCondition)
        {
            condition = selection =>
            {
                var result = enabledCondition(selection);
                return result.Successful ? null : result.ErrorMessage;
            };
            return this;
        }
    }
}
