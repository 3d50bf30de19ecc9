/*
 * Opens the main form's find-results control on a usage search for an element. Each public method
 * wraps its argument in a private IFindResultsProvider. The provider supplies the search caption
 * and, from GetFindResults, a FindResultSet built from the current project's usages. One search
 * lists everything that uses the element; the other lists what a module uses in other user
 * modules.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
	public static class FindUsages
	{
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
				// Modules are searched only among user modules and without nested usages; any
				// other element includes nested ones.
				bool onlyUserModules = identifiable is Module;
                bool withNested = !onlyUserModules;
                IList<Usage> usages = ModelerGui.Instance.Project.CollectUsages().FindUsagesOf(identifiable, identifiable.Identifier, onlyUserModules, withNested);
				var findResultSet = new FindResultSet("Element", "Property");
				foreach(var usage in usages)
				{
					findResultSet.Add(usage.Document, usage.Origin, Description.TypeAndName(usage.FocusableOrigin, false, true), usage.PropertyName);
				}
				return findResultSet;
			}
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
				var findResultSet = new FindResultSet("Element", "Uses");
				IEnumerable<Usage> usages = ModuleUtil.FindExternalUsages(module);
				// Each row shows the using element and, in the Uses column, that usage's
				// description.
				findResultSet.Results = usages.Select(u => new FindResult(u.Document, u.Origin, Description.TypeAndName(u.FocusableOrigin, false, true), u.Description)).ToList();
				return findResultSet;
			}
		}

		public static void Of(IIdentifiable identifiable)
		{
			ModelerGui.Instance.MainForm.FindResults1Control.ShowResults(new FindUsagesProvider(identifiable));
		}

		public static void FindExternalUsages(Module module)
		{
			ModelerGui.Instance.MainForm.FindResults1Control.ShowResults(new FindExternalUsagesProvider(module));
		}
	}
}
