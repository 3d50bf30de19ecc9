/*
 * Describes one searchable document kind: its name, its result columns, a Match test for each
 * document, and the controls it adds to a group.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Common
{
	public interface IFindDocumentsEntry
	{
		string Name { get; }
		IEnumerable<FindDocumentColumn> Columns { get; }

		bool Match(IDocument document);

		void CollectControls(IGroup grp);
	}
}
