/*
 * Callback-based dashboard data lookup: categories, or the templates of a named category, go to
 * the success callback, and failures arrive as a collection of exceptions.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.AppStoreConnector.DataSources;
using Zenranix.Modeler.AppStoreConnector.Proxies;

namespace Zenranix.Modeler.WindowsGui.Dashboard
{
    interface IDashboardDataRetriever
    {
        void GetCategories(Action<IEnumerable<MxSubcategory>> onSuccess, 
            Action<IEnumerable<Exception>> onFailure);
        void GetTemplates(string templateCategoryName, 
            Action<IEnumerable<AppTemplateOverviewDataSource>> onSuccess,
            Action<IEnumerable<Exception>> onFailure);
    }
}
