/*
 * Holds the ordered ORDER BY elements and applies each pass to every element in list order. The
 * elements keep the order in which they were added.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
	public class OrderByClause : OqlAstNode
	{
		private readonly List<OrderByElement> elements;


		internal OrderByClause()
		{
			elements = new List<OrderByElement>();
		}

		internal List<OrderByElement> Elements
		{
			get { return elements; }
		}

		internal void PostProcess(OqlQueryContext context, OqlScope scope)
		{
			foreach (OrderByElement element in elements)
			{
				element.PostProcess(context, scope);
			}
		}

		internal void CollectIdentifiers(List<Identifier> identifiers)
		{
			foreach (OrderByElement element in elements)
			{
				element.CollectIdentifiers(identifiers);
			}
		}

		internal void CheckForErrors(IHasContext context, ErrorCollection errors)
		{
			foreach (OrderByElement element in elements)
			{
				element.CheckForErrors(context, errors);
			}
		}

		/// <summary>
		/// OrderByElement has no column-collection method of its own, so this calls its column
		/// expression directly.
		/// </summary>
		internal void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate)
		{
			foreach (OrderByElement element in elements)
			{
				element.Column.CollectReferredColumns(columns, inAggregate);
			}
		}
	}
}
