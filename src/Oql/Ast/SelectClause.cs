/*
 * Holds the SELECT column list and the DISTINCT flag and forwards each pass to every column in
 * list order. The passes are post-processing, alias definition, identifier collection, error
 * checking and referred-column collection. The order of passes is set by the caller; SelectQuery
 * post-processes the SELECT clause last, after FROM has filled the scope.
 */
using System.Collections.Generic;

using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
	public class SelectClause : OqlAstNode
	{
		private bool distinct;
		private readonly List<SelectColumn> columns;

		internal SelectClause()
		{
			distinct = false;
			columns = new List<SelectColumn>();
		}

		internal bool Distinct
		{
			get { return distinct; }
			set { distinct = value; }
		}

		internal List<SelectColumn> Columns
		{
			get { return columns; }
		}

		internal void PostProcess(OqlQueryContext context, OqlScope scope)
		{
			foreach (SelectColumn col in columns) {
				col.PostProcess(context, scope);
			}
		}

		internal void AddToScope(OqlScope oqlScope)
		{
			foreach (SelectColumn col in columns) {
				col.AddToScope(oqlScope);
			}
		}

		internal void CollectIdentifiers(List<Identifier> identifiers)
		{
			foreach (SelectColumn col in columns) {
				col.CollectIdentifiers(identifiers);
			}
		}

		internal void CheckForErrors(IHasContext context, ErrorCollection errors)
		{
			foreach (SelectColumn col in columns) {
				col.CheckForErrors(context, errors);
			}
		}

		/// <summary>
		/// The parameter shadows the field, hence this.columns for the column list being walked.
		/// </summary>
		internal void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate)
		{
			foreach (SelectColumn col in this.columns) {
				col.CollectReferredColumns(columns, inAggregate);
			}
		}
	}
}
