/*
 * MEF-exported text-search source that passes each user module's domain model documentation, and
 * each named document's name and documentation, to the match callback.
 */
using System.ComponentModel.Composition;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.Common
{
	[Export(typeof(FindTextQuery))]
	public class FindDocumentNamesAndDoc : FindTextQuery
	{
		public override string Name
		{
			get { return "Document names and documentation"; }
		}

		public override void PerformQuery(System.Action<IDocumentObject, string> match)
		{
			foreach (var module in ModelerGui.Instance.Project.UserModules)
			{
				// The domain model contributes only its documentation, not a name.
				match(module.DomainModel, module.DomainModel.Documentation);
				foreach (var document in module.GetDocuments<NamedDocument>(false))
				{
					match(document, document.Name);
					match(document, document.Documentation);
				}
			}
		}

		/// <summary>
		/// FindTextQueryRegistry runs queries in ascending weight order, so this one (2) comes
		/// after the domain model query (0).
		/// </summary>
		public override float Weight
		{
			get { return 2; }
		}
	}
}
