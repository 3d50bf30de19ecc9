/*
 * Completion states whose GetItems each build a suggestion list. They share helpers that list
 * scope definitions, query parameters and keywords with matching icons, and CastAsState offers a
 * fixed set of cast target types.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Oql.Ast;
using Zenranix.Modeler.Utility.TextEditor;
using Zenranix.Modeler.DataSets;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Common;
using System.Drawing;

namespace Zenranix.Modeler.Oql
{
	internal abstract class AutoCompletionState
	{
		private static readonly Image tableIcon = Properties.Resources.MxTable;
		private static readonly Image columnIcon = Properties.Resources.attribute;
		private static readonly Image associationIcon = Properties.Resources.association;
		private static readonly Image parameterIcon = Properties.Resources.Parameter;

		internal abstract List<AutoCompletionItem> GetItems(IHasContext context, string completionText);

		/// <summary>
		/// FromElement definitions are always listed, while columns, select aliases and
		/// associations appear only when addColumns is set. Other definition kinds are skipped.
		/// </summary>
		protected void AddScopeItems(IHasContext context, List<AutoCompletionItem> items, OqlScope scope, bool addColumns)
		{
			foreach (var item in scope.GetReachableDefinitions())
			{
				if (item.Value is FromElement)
				{
					var name = item.Key;
					var displayText = item.Key;
					// An aliased table shows its meta object id after the key, e.g. key 'c' is
					// displayed as 'c (' + MetaObjectId + ')', while the inserted text stays the
					// valid-name form of the key.
					if (item.Value is Table && (((Table)item.Value).Alias != null))
					{
						displayText += " (" + ((Table)item.Value).MetaObjectId + ")";
					}
					items.Add(new AutoCompletionItem(PathIdentifier.ValidName(name), displayText, tableIcon));
				}
				else if (addColumns)
				{
					if (item.Value is OqlColumn)
					{
						var column = (OqlColumn)item.Value;
						items.Add(new AutoCompletionItem(PathIdentifier.ValidName(column.Name), column.Name + " (" + column.Type + ")", columnIcon));
					}
					else if (item.Value is SelectColumn)
					{
						var column = (SelectColumn)item.Value;
						// Select aliases are inserted as they are, without ValidName, and their
						// type is resolved through the context.
						items.Add(new AutoCompletionItem(column.Alias, column.Alias + " (" + column.GetColumnType(context) + ")", columnIcon));
					}
					else if (item.Value is MetaObjectAssociation)
					{
						var association = (MetaObjectAssociation)item.Value;
						var identifier = association.Association.Identifier.ToString();
						var name = PathIdentifier.ValidName(identifier);
						// The inserted text is the valid-name form of the association identifier,
						// and the display shows the raw identifier.
						items.Add(new AutoCompletionItem(name, identifier, associationIcon));
					}
				}
			}
		}

		protected void AddParameterItems(List<AutoCompletionItem> items, OqlQueryContext context)
		{
			foreach (var param in context.GetParameters())
			{
				// Parameters are inserted with a '$' prefix, e.g. a parameter named Limit becomes
				// '$Limit'.
				items.Add(new AutoCompletionItem("$" + param.Name,
				                                 "$" + param.Name + " (" + param.Type + ")", parameterIcon));
			}
		}

		protected void AddKeywordItems(List<AutoCompletionItem> items, params string[] keywords)
		{
			foreach (var keyword in keywords)
			{
				items.Add(new AutoCompletionItem(keyword));
			}
		}
	}

	internal class CastAsState : AutoCompletionState
	{
		internal override List<AutoCompletionItem> GetItems(IHasContext context, string completionText)
		{
			var items = new List<AutoCompletionItem>();
			AddKeywordItems(items, "BOOLEAN", "DATETIME", "FLOAT", "INTEGER", "LONG", "STRING");
			return items;
		}
	}
}
