/*
 * Keeps a GROUP BY list and its optional HAVING clause, and passes each query pass
 * (post-processing, identifier collection, error checking, column collection) on to them in that
 * order. PostProcess must run before CheckForErrors, because it stores the scope that the error
 * check uses to decide which SELECT columns belong to this query. The error check matches the
 * columns the SELECT list refers to against the columns named in the GROUP BY list.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
	public class GroupByClause : OqlAstNode
	{
		private readonly List<Expr> expressions;
		private HavingClause having;
        /// <summary>
        /// Set by PostProcess; until then it is null, and CheckForErrors compares column scopes
        /// against null.
        /// </summary>
        private OqlScope scope;

		internal GroupByClause()
		{
			expressions = new List<Expr>();
			having = null;
            scope = null;
		}

		internal List<Expr> Expressions
		{
			get { return expressions; }
		}

		internal HavingClause Having
		{
			get { return having; }
			set { having = value; }
		}

		internal void PostProcess(OqlQueryContext context, OqlScope scope)
		{
            this.scope = scope;
			foreach (Expr expression in expressions)
			{
				expression.PostProcess(context, scope);
			}
			if (having != null)
			{
				having.PostProcess(context, scope);
			}
		}

		internal void CollectIdentifiers(List<Identifier> identifiers)
		{
			foreach (Expr expression in expressions)
			{
				expression.CollectIdentifiers(identifiers);
			}
			if (having != null)
			{
				having.CollectIdentifiers(identifiers);
			}
		}

		/// <summary>
		/// Gathers the distinct column paths used in the GROUP BY expressions, then checks each
		/// SELECT column from this scope against them. For example, with SELECT a, COUNT(b), c
		/// GROUP BY a: a is grouped and b is aggregated, so both pass, but c is reported. Only
		/// after these checks are the child expressions and HAVING checked.
		/// </summary>
		internal void CheckForErrors(IHasContext context, ErrorCollection errors, SelectClause selectClause)
		{
			List<PathIdentifier> groupByColumns = new List<PathIdentifier>();
			foreach (Expr expression1 in expressions)
			{
				List<ColumnInfo> columns = new List<ColumnInfo>();
				// Passing false means these expressions are read as not already inside an
				// aggregate.
				expression1.CollectReferredColumns(columns, false);
				if (columns.Count == 0)
				{
					errors.AddError("Every expression inside a GROUP BY clause must contain at least one reference to a column.",
                        expression1.Range);
				}
				foreach (ColumnInfo column in columns)
				{
					if (column.Aggregated)
					{
						errors.AddError("It is not allowed to use an aggregate function inside a GROUP BY clause.",
                            expression1.Range);
						// Stops at the first aggregated column, so the columns after it in this
						// expression are not added to groupByColumns.
						break;
					}
					// Contains uses PathIdentifier equality, so a path that appears in several
					// expressions is stored once.
					if (!groupByColumns.Contains(column.Path))
					{
						groupByColumns.Add(column.Path);
					}
				}
			}
			foreach (SelectColumn selectColumn in selectClause.Columns)
			{
				List<ColumnInfo> columns = new List<ColumnInfo>();
				selectColumn.Expression.CollectReferredColumns(columns, false);
				foreach (ColumnInfo column in columns)
				{
                    // Columns whose path was defined in another scope are skipped.
                    if (column.Path.DefiningScope == this.scope)
					{
                        if (column.Path.Asterisk) {
                            errors.AddError("It is not allowed to use '*' inside the SELECT clause when there is a GROUP BY clause.", column.Path.Range);
                        } else {
                            bool inGroupBy = groupByColumns.Contains(column.Path);
                            if (inGroupBy && column.Aggregated) {
                                errors.AddError(String.Format("Column '{0}' cannot both be aggregated and appear in the GROUP BY clause.", column.Path.Text), column.Path.Range);
                            } else if (!inGroupBy && !column.Aggregated) {
                                errors.AddError(String.Format("Column '{0}' must either be aggregated or appear in the GROUP BY clause.", column.Path.Text), column.Path.Range);
                            }
                        }
					}
				}
			}
			foreach (Expr expression in expressions)
			{
				expression.CheckForErrors(context, errors);
			}
			if (having != null)
			{
				having.CheckForErrors(context, errors);
			}
		}

		/// <summary>
		/// Unlike CheckForErrors, this also walks the HAVING condition, in the same order as the
		/// other passes.
		/// </summary>
		internal void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate)
		{
			foreach (Expr expression in expressions)
			{
				expression.CollectReferredColumns(columns, inAggregate);
			}
			if (having != null)
			{
				having.CollectReferredColumns(columns, inAggregate);
			}
		}
	}
}
