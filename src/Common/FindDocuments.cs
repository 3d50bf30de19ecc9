/*
 * Defines a find query that lists documents, either all of them or only those of one document
 * type. The choice list is built lazily once per instance: an all-documents entry first, then one
 * entry per named document type ordered by name. The selected entry drives everything else: the
 * search text, the extra form controls, the result columns and which documents match. If nothing
 * has been picked yet, the first entry is used. The query walks each user module, testing its
 * domain model and then its other documents, and adds one row per match.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Common
{
	[Export(typeof (IFindQuery))]
	public class FindDocuments : FindQueryBase
	{
		/// <summary>
		/// Evaluated on first access to Entries and then reused, so the registry is read only once
		/// per instance.
		/// </summary>
		private readonly Lazy<IList<IFindDocumentsEntry>> cachedEntries;

		private IFindDocumentsEntry _selectedEntry;

		public FindDocuments()
		{
			cachedEntries = new Lazy<IList<IFindDocumentsEntry>>(() => new List<IFindDocumentsEntry>(GetEntries()));
		}

		private static IEnumerable<IFindDocumentsEntry> GetEntries()
		{
			yield return new AllDocumentsEntry();
			// Only named document types are offered, sorted by name and placed after the
			// all-documents entry.
			foreach (var documentType in DocumentTypeRegistry.Instance.NamedDocumentTypes.OrderBy(dt => dt.Name))
			{
				yield return documentType.GetFindDocumentsEntry();
			}
		}

		private IFindDocumentsEntry SelectedEntry
		{
			// Until the user chooses, this falls back to the first entry, which is the
			// all-documents entry, so it is not null.
			get { return _selectedEntry ?? Entries.FirstOrDefault(); }
			set { _selectedEntry = value; }
		}

		private IList<IFindDocumentsEntry> Entries
		{
			get { return cachedEntries.Value; }
		}

		public override string Name
		{
			get { return "documents"; }
		}

		public override string Info
		{
			get { return "Searches for all documents or documents of a given type. In the latter case document-specific information is shown (e.g. values of constants)."; }
		}

		public override string SearchText
		{
			get { return SelectedEntry.Name; }
		}

		public override void CollectControls(FormSpec form)
		{
			form.AddComboBox("Document type", Entries, dt => dt.Name.UpperCaseFirst())
				.Get(() => SelectedEntry)
				.Set(v => { SelectedEntry = v; });

			// Entry-specific controls follow the combo box and belong to whichever entry is
			// selected when the form is built.
			SelectedEntry.CollectControls(form);
		}

		public override FindResultSet PerformQuery(IProject project)
		{
			// The headers come from the selected entry's columns, so each row that MatchDocument
			// adds lines up with them.
			FindResultSet result = new FindResultSet(SelectedEntry.Columns.Select(c => c.Name).ToArray());

			foreach (IModule module in project.UserModules)
			{
				MatchDocument(result, module.DomainModel);

				foreach (var document in module.GetDocuments())
				{
					MatchDocument(result, document);
				}
			}

			return result;
		}

		private void MatchDocument(FindResultSet result, IDocument document)
		{
			if (SelectedEntry.Match(document))
			{
				FindResult findResult = new FindResult(document);

				// Values are appended in column order, which is the same order used for the
				// headers in PerformQuery.
				foreach (FindDocumentColumn column in SelectedEntry.Columns)
				{
					findResult.AddText(column.GetValue(document));
				}

				result.Add(findResult);
			}
		}
	}
}
