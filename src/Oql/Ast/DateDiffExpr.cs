/*
 * Date difference node over a start and an end expression, always typed Integer. Every pass visits
 * start before end. CheckForErrors first checks that both can be used as DateTime, then lets each
 * report its own errors.
 */
using System;
using System.Collections.Generic;
using Antlr.Runtime;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;
using Zenranix.Modeler.DomainModels;

namespace Zenranix.Modeler.Oql.Ast
{
	public class DateDiffExpr : Expr
	{
		DatePartType type;

		readonly Expr startDate;
		
		readonly Expr endDate;

		internal DateDiffExpr(DatePartType type, Expr startDate, Expr endDate)
		{
			this.type = type;
			this.startDate = startDate;
			this.endDate = endDate;
		}

		internal override DataType GetExprType(IHasContext context)
		{
			// The result type depends on neither the arguments nor the date part.
			return DataType.Integer;
		}

		internal override void PostProcess(OqlQueryContext context, OqlScope scope)
		{
			startDate.PostProcess(context, scope);
			endDate.PostProcess(context, scope);
		}

		internal override void CollectIdentifiers(List<Common.Identifier> identifiers)
		{
			startDate.CollectIdentifiers(identifiers);
			endDate.CollectIdentifiers(identifiers);
		}

		internal override void CheckForErrors(IHasContext context, ErrorCollection errors)
		{
			// Type mismatches at this level are added before any errors from inside the arguments,
			// so they come first in the collection.
			CheckType(context, errors, startDate, DataType.DateTime);
			CheckType(context, errors, endDate, DataType.DateTime);
			startDate.CheckForErrors(context, errors);
			endDate.CheckForErrors(context, errors);
		}

		internal override void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate)
		{
			startDate.CollectReferredColumns(columns, inAggregate);
			endDate.CollectReferredColumns(columns, inAggregate);
		}
	}
}
