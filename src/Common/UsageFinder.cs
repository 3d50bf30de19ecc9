/*
 * Shows usage searches in the main window's find results. Each public method wraps its target in a
 * private provider and hands it to the results control, which reads SearchText as the heading and
 * calls GetFindResults for the rows. One provider lists a module's uses of other user modules; the
 * other lists every place a given identifiable is used across the project.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
    public class UsageFinder : IUsageFinder
    {
        public void FindExternalUsages(Module module)
        {
			ModelerGui.Instance.MainForm.FindResults1Control.ShowResults(new FindExternalUsagesProvider(module));
        }

        public void FindUsages(IIdentifiable identifiable)
        {
			ModelerGui.Instance.MainForm.FindResults1Control.ShowResults(new FindUsagesProvider(identifiable));
        }

        private class FindExternalUsagesProvider : IFindResultsProvider
        {
            private readonly Module module;

            public FindExternalUsagesProvider(Module module)
            {
                this.module = module;
            }

            public string SearchText
            {
                get { return string.Format("usage(s) of other user modules by {0}", Description.TypeAndName(module, true, true)); }
            }

            public FindResultSet GetFindResults()
            {
                // Rows pair the using element's description with the usage's own description.
                var findResults = new FindResultSet("Element", "Uses");
                IEnumerable<Usage> results = ModuleUtil.FindExternalUsages(module);
                findResults.Results = results.Select(u => new FindResult(u.Document, u.Origin, Description.TypeAndName(u.FocusableOrigin, false, true), u.Description)).ToList();
                return findResults;
            }
        }

        private class FindUsagesProvider : IFindResultsProvider
        {
            private readonly IIdentifiable identifiable;

            public FindUsagesProvider(IIdentifiable identifiable)
            {
                this.identifiable = identifiable;
            }

            public string SearchText
            {
                get { return string.Format("usage(s) of {0}", Description.TypeAndName(identifiable, true, true)); }
            }

            public FindResultSet GetFindResults()
            {
                // Modules are searched with full resolution and everything else with partial
                // resolution, so exactly one of the two flags is set.
                bool fullResolution = identifiable is Module;
                bool partialResolution = !fullResolution;
                // Usages are collected from the whole project each time results are requested, so
                // the list reflects the current model.
                IList<Usage> findUsagesOf = ModelerGui.Instance.Project.CollectUsages().FindUsagesOf(identifiable,
                                                                                   identifiable.Identifier,
                                                                                   fullResolution, partialResolution);
                var findResults = new FindResultSet("Element", "Property");

                foreach (Usage usage in findUsagesOf)
                {
                    // The second column names the property through which the element refers to the
                    // target.
                    findResults.Add(usage.Document, usage.Origin, Description.TypeAndName(usage.FocusableOrigin, false, true), usage.PropertyName);
                }

                return findResults;
            }
        }
    }
}
