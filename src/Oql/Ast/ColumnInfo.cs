/*
 * Immutable pair of a column path and whether the reference was aggregated, the element type that
 * CollectReferredColumns implementations fill lists with.
 */
using Antlr.Runtime;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
	internal class ColumnInfo
	{
		readonly PathIdentifier path;

		readonly bool aggregated;

		internal ColumnInfo(PathIdentifier path, bool aggregated)
		{
			this.path = path;
			this.aggregated = aggregated;
		}

		internal PathIdentifier Path
		{
			get { return path; }
		}

		internal bool Aggregated
		{
			get { return aggregated; }
		}
	}
}
