/*
 * Holds one join: its type, the joined source and an optional ON condition. Each pass visits the
 * source first and then the condition. The condition is resolved in a copy of the caller's scope
 * that also contains the joined source, so its names are visible to the condition without changing
 * the scope that was passed in.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
	public class JoinElement : OqlAstNode
	{
		private readonly JoinType type;
		private readonly FromElement fromElement;
		private Expr condition;

		internal JoinElement(JoinType type, FromElement fromElement)
		{
			this.type = type;
			this.fromElement = fromElement;
			condition = null;
		}

		internal JoinType Type
		{
			get { return type; }
		}

		internal FromElement FromElement
		{
			get { return fromElement; }
		}

		internal Expr Condition
		{
			get { return condition; }
			set { condition = value; }
		}

		internal void PostProcess(OqlQueryContext context, OqlScope scope)
		{
			fromElement.PostProcess(context, scope);
			if (condition != null)
			{
				// The copy keeps AddToScope from changing the scope that the caller passed in.
				OqlScope copy = scope.GetCopy();
				fromElement.AddToScope(context, copy);
				condition.PostProcess(context, copy);
			}
		}

		internal void CollectIdentifiers(List<Identifier> identifiers)
		{
			fromElement.CollectIdentifiers(identifiers);
			if (condition != null)
			{
				condition.CollectIdentifiers(identifiers);
			}
		}

		internal void CheckForErrors(IHasContext context, ErrorCollection errors)
		{
			fromElement.CheckForErrors(context, errors);
			if (condition != null)
			{
				condition.CheckForErrors(context, errors);
			}
		}

		/// <summary>
		/// Only the condition is searched; the joined source adds no columns here.
		/// </summary>
		internal void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate)
		{
			if (condition != null)
			{
				condition.CollectReferredColumns(columns, inAggregate);
			}
		}
	}
}
