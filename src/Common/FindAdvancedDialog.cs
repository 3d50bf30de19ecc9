/*
 * A modal dialog on one shared instance searches with a chosen registered find query, starting
 * with FindDocuments. A combo box selects the query, and that query then adds its own controls. On
 * Find, the query validates itself in BeforeCommit, and its results are then shown in the main
 * form's find results panel.
 */
using System.Linq;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Common
{
	public class FindAdvancedDialog: FormObject
	{
		public static void Show ()
		{ 
			var form = new FormsForm("Find Advanced", instance,
			                                 new PropertiesFormConfig {
			                                 OKCaption = "Find",
			                                 OKAction = instance.PerformSearch})
			{ Width = 451 };
			using (form)
			{ form.ShowDialog(); }
		}

		public static void Show(FindQueryBase query)
		{ 
			// Stored on the shared instance, so the preselected query stays selected in later Show
			// calls.
			instance.currentQuery = query;
			Show();
		}

		public static void PerformSearch(IFindQuery query)
		{
			ModelerGui.Instance.MainForm.FindResults1Control.ShowResults(new FindQueryResultsProvider(query));
		}
		
		bool PerformSearch ()
		{
			PerformSearch(currentQuery);
			return true;
		}

		static readonly FindAdvancedDialog instance = new FindAdvancedDialog();
		FindAdvancedDialog ()
		{ currentQuery = Zenranix.Modeler.Plugins.PluginBase<FindQueryRegistry>.Instance.GetQuery<FindDocuments>(); }

		IFindQuery currentQuery;

		public override void CollectControls (FormSpec form)
		{
			form.MaxFormHeight = 480;
			form.AddComboBox("Search for", 
			                 Zenranix.Modeler.Plugins.PluginBase<FindQueryRegistry>.Instance.Queries.OrderBy(q => q.Name),
			                 q => q.Name.UpperCaseFirst())
				.Get(() => currentQuery)
				.Set(v => currentQuery = v);

			// The label and the extra controls come from whichever query is current when the
			// controls are collected.
			form.AddLabel(currentQuery.Info);
			
			currentQuery.CollectControls(form);
		}
		
		public override bool BeforeCommit ()
		{
			Result result = currentQuery.ValidateSearch();
			if (result.Successful) 
				return true;

			// On a failed validation, the message is shown and false is returned, which blocks the
			// commit.
			Zenranix.Modeler.Utility.Dialogs.Info(result.ErrorMessage);
			return false;
		}
	}
}
