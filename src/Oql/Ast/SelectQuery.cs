/*
 * One SELECT block with a FROM and SELECT clause and optional WHERE and GROUP BY. FROM and SELECT
 * are dereferenced without null checks, so both must be set before any pass runs. Every pass
 * visits the clauses in FROM, WHERE, GROUP BY, SELECT order.
 */
using System.Collections.Generic;
using System.Linq;

using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
	public class SelectQuery : OqlAstNode
	{
		private FromClause from;
		private WhereClause where;
		private GroupByClause groupBy;
		private SelectClause select;

		public SelectQuery()
		{
			from = null;
			where = null;
			groupBy = null;
			select = null;
		}

		internal FromClause From
		{
			get { return from; }
			set { from = value; }
		}

		internal WhereClause Where
		{
			get { return where; }
			set { where = value; }
		}

		internal GroupByClause GroupBy
		{
			get { return groupBy; }
			set { groupBy = value; }
		}

		internal SelectClause Select
		{
			get { return select; }
			set { select = value; }
		}

		/// <summary>
		/// Columns without a name are skipped, so the list can be shorter than the SELECT list.
		/// </summary>
		internal List<string> GetColumnNames()
		{
			List<string> names = new List<string>();
			foreach (SelectColumn column in select.Columns) {
				string name = column.GetColumnName();
				if (name != null) {
					names.Add(name);
				}
			}
			return names;
		}

		internal void PostProcess(OqlQueryContext context, OqlScope scope)
		{
			// FROM is post-processed against the outer scope before its own tables are defined.
			from.PostProcess(context, scope);
			// The FROM elements go into a copy, so their names stay out of the caller's scope.
			// WHERE, GROUP BY and SELECT resolve against this copy, and SELECT aliases are not
			// defined in it here.
			OqlScope oqlScope = scope.GetCopy();
			from.AddToScope(context, oqlScope);
			if (where != null) {
				where.PostProcess(context, oqlScope);
			}
			if (groupBy != null) {
				groupBy.PostProcess(context, oqlScope);
			}
			select.PostProcess(context, oqlScope);
		}

		/// <summary>
		/// Unlike PostProcess this writes into the given scope directly, defining both FROM
		/// elements and SELECT aliases.
		/// </summary>
		internal void AddToScope(IHasContext context, OqlScope oqlScope)
		{
			from.AddToScope(context, oqlScope);
			select.AddToScope(oqlScope);
		}

		internal void CollectIdentifiers(List<Identifier> identifiers)
		{
			from.CollectIdentifiers(identifiers);
			if (where != null) {
				where.CollectIdentifiers(identifiers);
			}
			if (groupBy != null) {
				groupBy.CollectIdentifiers(identifiers);
			}
			select.CollectIdentifiers(identifiers);
		}

		internal void CheckForErrors(IHasContext context, ErrorCollection errors)
		{
			from.CheckForErrors(context, errors);
			if (where != null) {
				where.CheckForErrors(context, errors);
			}
			if (groupBy != null) {
				// GROUP BY gets the SELECT clause as well, so it can check the selected columns
				// against the grouping.
				groupBy.CheckForErrors(context, errors, select);
			}
			select.CheckForErrors(context, errors);
		}

		internal void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate)
		{
			from.CollectReferredColumns(columns, inAggregate);
			if (where != null) {
				where.CollectReferredColumns(columns, inAggregate);
			}
			if (groupBy != null) {
				groupBy.CollectReferredColumns(columns, inAggregate);
			}
			select.CollectReferredColumns(columns, inAggregate);
		}
	}
}
