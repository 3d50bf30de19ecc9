/*
 * One ORDER BY entry: a column expression and a direction that defaults to Ascending. Each pass is
 * forwarded unchanged to the column.
 */
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
	public class OrderByElement : OqlAstNode
	{
		private readonly ColumnExpr column;
		private OrderByType type;

		internal OrderByElement(ColumnExpr column)
		{
			this.column = column;
			type = OrderByType.Ascending;
		}

		internal ColumnExpr Column
		{
			get { return column; }
		}

		internal OrderByType Type
		{
			get { return type; }
			set { type = value; }
		}

		/// <summary>
		/// The sort direction plays no part in any pass.
		/// </summary>
		internal void PostProcess(OqlQueryContext context, OqlScope scope)
		{
			column.PostProcess(context, scope);
		}

		internal void CollectIdentifiers(System.Collections.Generic.List<Common.Identifier> identifiers)
		{
			column.CollectIdentifiers(identifiers);
		}

		internal void CheckForErrors(IHasContext context, ErrorCollection errors)
		{
			column.CheckForErrors(context, errors);
		}
	}
}
