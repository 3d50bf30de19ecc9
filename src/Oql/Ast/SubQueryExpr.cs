/*
 * Wraps a subquery used as a single-value expression. Its type is the type of the subquery's first
 * result column, and its error check enforces one column that yields one value.
 */
using System;
using System.Collections.Generic;

using Zenranix.Modeler.Common;
using Zenranix.Modeler.DataSets;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
	public class SubQueryExpr : Expr
	{
		private readonly SubQuery subQuery;

		internal SubQueryExpr(SubQuery subQuery)
		{
			this.subQuery = subQuery;
		}

		internal SubQuery SubQuery
		{
			get { return subQuery; }
		}

		internal override DataType GetExprType(IHasContext context)
		{
			List<DataType> columnTypes = subQuery.GetColumnTypes(context);
			// A subquery with no result columns has Unknown type.
			if (columnTypes.Count > 0) {
				return columnTypes[0];
			} else {
				return DataType.Unknown;
			}
		}

		internal override void PostProcess(OqlQueryContext context, OqlScope scope)
		{
			subQuery.PostProcess(context, scope);
		}

		internal override void CollectIdentifiers(List<Identifier> identifiers)
		{
			subQuery.CollectIdentifiers(identifiers);
		}

		internal override void CheckForErrors(IHasContext context, ErrorCollection errors)
		{
			// Shape rules apply only to a one-column subquery. They are checked on union queries
			// directly, or on an OQL data-set call whose data set holds a valid OQL query. Other
			// subquery kinds and unresolved data sets skip them.
			if (subQuery.GetColumnTypes(context).Count != 1) {
				errors.AddError("The SELECT clause of a subquery should consist of exactly one column with either an aggregate function or a LIMIT 1 clause.", Range);
			} else {
				UnionQuery query = null;
				if (subQuery is UnionQuery) {
					query = (UnionQuery) subQuery;
				} else if (subQuery is OqlQueryCall) {
					DataSet dataSet = IdentifierUtil.Resolve<DataSet>(((OqlQueryCall) subQuery).DataSetId, context);
					if (dataSet != null) {
						OqlDataSetSource oqlDataSetSource = dataSet.Source as OqlDataSetSource;
						if (oqlDataSetSource != null && oqlDataSetSource.Query != null && oqlDataSetSource.Query.IsValid) {
							query = oqlDataSetSource.Query.Query;
						}
					}
				}
				if (query != null) {
					// Only the first column of the first select query is inspected, e.g. "SELECT
					// COUNT(x) ..." passes while "SELECT x ... LIMIT 2" gets the error.
					bool hasAggregate = query.SelectQueries[0].Select.Columns[0].Expression is AggregateExpr;
					bool hasLimit = query.Limit == 1;
					if (!hasAggregate && !hasLimit) {
						errors.AddError("The SELECT clause of a subquery should consist of exactly one column with either an aggregate function or a LIMIT 1 clause.", Range);
					}
					// Reported independently of the aggregate/LIMIT check, so one subquery can get
					// both errors.
					if (query.SelectQueries.Count > 1) {
						errors.AddError("A subquery should contain exactly one select query.", Range);
					}
				}
			}
			// Runs in every case, so errors inside the subquery are reported alongside any shape
			// error.
			subQuery.CheckForErrors(context, errors);
		}

		internal override void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate)
		{
			subQuery.CollectReferredColumns(columns, inAggregate);
		}
	}
}
