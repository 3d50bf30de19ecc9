/*
 * Represents a union of select queries with an optional order-by clause, limit and offset, and
 * passes each analysis step on to every member query and then to the order-by. PostProcess gives
 * each select its own child scope, so names bound in one branch are not visible in another. The
 * order-by instead resolves names against a scope filled from the first select. Column names and
 * types for the whole union are read from the first select alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
	public class UnionQuery : SubQuery
	{
		private readonly List<SelectQuery> selectQueries;
		private OrderByClause orderBy;
		private int limit;
		private int offset;

		internal UnionQuery(SelectQuery selectQuery)
		{
			// The union always starts with one select query, so selectQueries[0] exists unless a
			// caller removes it through the list returned by SelectQueries.
			this.selectQueries = ListUtil.New(selectQuery);
			this.orderBy = null;
			this.limit = 0;
			this.offset = 0;
		}

		internal List<SelectQuery> SelectQueries
		{
			get { return this.selectQueries; }
		}

		internal OrderByClause OrderBy
		{
			get { return this.orderBy; }
			set { this.orderBy = value; }
		}

		internal int Limit
		{
			get { return limit; }
			set { this.limit = value; }
		}

		internal int Offset
		{
			get { return offset; }
			set { this.offset = value; }
		}

		internal override void PostProcess(OqlQueryContext context, OqlScope scope)
		{
			base.PostProcess(context, scope);
			foreach (SelectQuery selectQuery in selectQueries)
			{
				// A fresh child scope per branch keeps each select's bindings separate from its
				// siblings.
				selectQuery.PostProcess(context, new OqlScope(scope));
			}
			if (orderBy != null)
			{
				OqlScope orderByScope = new OqlScope(scope);
				// The order-by may refer to names that the first select brings into scope, so that
				// select fills the order-by's scope before the order-by is resolved.
				selectQueries[0].AddToScope(context, orderByScope);
				orderBy.PostProcess(context, orderByScope);
			}
		}

		internal override void CollectIdentifiers(List<Common.Identifier> identifiers)
		{
			foreach (SelectQuery selectQuery in selectQueries)
			{
				selectQuery.CollectIdentifiers(identifiers);
			}
			if (orderBy != null)
			{
				orderBy.CollectIdentifiers(identifiers);
			}
		}

		internal override void CheckForErrors(IHasContext context, ErrorCollection errors)
		{
			foreach (SelectQuery selectQuery in selectQueries)
			{
				selectQuery.CheckForErrors(context, errors);
			}
			if (orderBy != null)
			{
				orderBy.CheckForErrors(context, errors);
			}
		}

		internal override List<DataType> GetColumnTypes(IHasContext context)
		{
			// Unlike GetColumns, this keeps every column of the first select, including unnamed
			// ones.
			return selectQueries[0].Select.Columns.Select(s => s.GetColumnType(context)).ToList();
		}

		internal override List<OqlColumn> GetColumns(IHasContext context)
		{
			List<OqlColumn> columns = new List<OqlColumn>();
			foreach (SelectColumn selectColumn in selectQueries[0].Select.Columns)
			{
				String columnName = selectColumn.GetColumnName();
				// Columns with no simple name or alias are dropped, so the result can be shorter
				// than the first select's column list.
				if (columnName != null)
				{
					columns.Add(new SubQueryColumn(columnName, selectColumn.GetColumnType( context)));
				}
			}
			return columns;
		}

		internal override void CollectReferredColumns(List<ColumnInfo> columns, Boolean inAggregate)
		{
			foreach (SelectQuery selectQuery in selectQueries)
			{
				selectQuery.CollectReferredColumns(columns, inAggregate);
			}
			if (orderBy != null)
			{
				orderBy.CollectReferredColumns(columns, inAggregate);
			}
		}
	}
}
