/*
 * Builds the suggestion lists for the OQL query editor, one list per call, according to where the
 * cursor stands: a date part, a from clause, the right side of a comparison, a general expression
 * or a dotted path. PathIdentifierState hands the work to an AutoCompletionPosition chosen by the
 * path. The position subclasses list what may follow a path segment: entity attributes and
 * associations, table columns, entities across an association, or names qualified by a module.
 * OqlScope is a chain of name tables, read from the inner level outward, that the states and
 * positions consult. A name defined twice at one level is stored as null to mark it ambiguous, and
 * such names are left out of suggestions.
 */
using System.Collections.Generic;
using System.Drawing;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.Oql.Ast;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql
{
	/// <summary>
	/// Suggests the same eleven date part keywords on every call, since neither the context nor the
	/// typed text is used.
	/// </summary>
	internal class DatePartState : AutoCompletionState
	{
		internal override List<AutoCompletionItem> GetItems(IHasContext context, string completionText)
		{
			List<AutoCompletionItem> list = new List<AutoCompletionItem>();
			AddKeywordItems(list, new[]
			{
				"YEAR", "QUARTER", "MONTH", "DAYOFYEAR", "DAY", "WEEK",
				"WEEKDAY", "HOUR", "MINUTE", "SECOND", "MILLISECOND"
			});
			return list;
		}
	}

	/// <summary>
	/// Used where nothing can be suggested; each call returns a new empty list, so a caller may add
	/// to it.
	/// </summary>
	internal class EmptyState : AutoCompletionState
	{
		internal override List<AutoCompletionItem> GetItems(IHasContext context, string completionText)
		{
			return new List<AutoCompletionItem>();
		}
	}

	internal class FromClauseState : AutoCompletionState
	{
		private readonly OqlScope scope;

		internal FromClauseState(OqlScope scope)
		{
			this.scope = scope;
		}

		/// <summary>
		/// Scope entries come first, then every entity of every module in the open project, each
		/// with its full identifier as the detail text.
		/// </summary>
		internal override List<AutoCompletionItem> GetItems(IHasContext context, string completionText)
		{
			List<AutoCompletionItem> list = new List<AutoCompletionItem>();
			AddScopeItems(context, list, scope, false);
			AddMetaObjectItems(list);
			return list;
		}

		private void AddMetaObjectItems(List<AutoCompletionItem> items)
		{
			// The project is read from the global ModelerGui instance, not from the context passed
			// to GetItems.
			foreach (IModule module in ModelerGui.Instance.Project.AllModules)
			{
				foreach (IEntity entity in module.DomainModel.Entities)
				{
					string text = entity.Identifier.ToString();
					string name = PathIdentifier.ValidName(text);
					items.Add(new AutoCompletionItem(name, text, ImageRegistry.Get(entity)));
				}
			}
		}
	}

	/// <summary>
	/// Completion after a partial path, where the path's Position decides which members are listed.
	/// </summary>
	internal class PathIdentifierState : AutoCompletionState
	{
		private readonly PathIdentifier pathIdentifier;

		private readonly OqlQueryContext context;

		private readonly OqlScope scope;

		private readonly bool inFromClause;

		internal PathIdentifierState(
			PathIdentifier pathIdentifier, OqlQueryContext context, OqlScope scope, bool inFromClause)
		{
			this.pathIdentifier = pathIdentifier;
			this.context = context;
			this.scope = scope;
			this.inFromClause = inFromClause;
		}

		internal override List<AutoCompletionItem> GetItems(IHasContext serverContext, string completionText)
		{
			List<AutoCompletionItem> list = new List<AutoCompletionItem>();
			// PostProcess is called with the stored query context and scope before Position is
			// read, and a null Position yields an empty list; the serverContext argument is not
			// used here.
			pathIdentifier.PostProcess(context, scope);
			if (pathIdentifier.Position != null)
			{
				pathIdentifier.Position.AddAutoCompletionItems(context, list, inFromClause);
			}

			return list;
		}
	}

	/// <summary>
	/// Subclasses add items to a list the caller owns rather than returning one, and all of them
	/// share these static icons.
	/// </summary>
	internal abstract class AutoCompletionPosition
	{
		internal static Image tableIcon = Properties.Resources.MxTable;
		internal static Image columnIcon = Properties.Resources.attribute;
		internal static Image associationIcon = Properties.Resources.association;

		internal abstract void AddAutoCompletionItems(
			IHasContext context, List<AutoCompletionItem> items, bool inFromClause);
	}

	internal class MetaObjectMemberPosition : AutoCompletionPosition
	{
		private readonly IEntity contextObject;

		private readonly bool addAssociations;

		internal MetaObjectMemberPosition(IEntity contextObject, bool addAssociations)
		{
			this.contextObject = contextObject;
			this.addAssociations = addAssociations;
		}

		internal override void AddAutoCompletionItems(IHasContext context, List<AutoCompletionItem> items, bool inFromClause)
		{
			// ID is always offered first, even for an entity with no attributes.
			items.Add(new AutoCompletionItem("ID", columnIcon));
			foreach (IAttr attr in contextObject.GetAttributes(true, true, true))
			{
				// Binary and hash string attributes are never suggested; every other returned
				// attribute gets NameAndType as its detail.
				if (attr.Type != AttributeType.Binary && attr.Type != AttributeType.HashString)
				{
					items.Add(new AutoCompletionItem(
						PathIdentifier.ValidName(((INamedObject)attr).Name), attr.NameAndType, columnIcon));
				}
			}

			// Associations are listed only when the constructor asked for them; both reference and
			// reference set associations, in either direction, are included and labelled with
			// their full identifier.
			if (addAssociations)
			{
				foreach (IAssociation association in contextObject.GetAssociations(
					true, AssociationDirection.Both, AssociationType.Reference | AssociationType.ReferenceSet, false))
				{
					string text = association.Identifier.ToString();
					string name = PathIdentifier.ValidName(text);
					items.Add(new AutoCompletionItem(name, text, associationIcon));
				}
			}
		}
	}

	internal class TableMemberPosition : AutoCompletionPosition
	{
		private readonly FromElement fromElement;

		internal TableMemberPosition(FromElement fromElement)
		{
			this.fromElement = fromElement;
		}

		internal override void AddAutoCompletionItems(IHasContext context, List<AutoCompletionItem> items, bool inFromClause)
		{
			// Columns come from the from element whatever its kind; the detail joins the name and
			// the type, so a column Total shows as "Total (" followed by its type and ")".
			foreach (OqlColumn column in fromElement.GetColumns(context))
			{
				items.Add(new AutoCompletionItem(PathIdentifier.ValidName(column.Name),
					column.Name + " (" + column.Type + ")", columnIcon));
			}

			// Associations are added only when the element is a Table whose MetaObjectId resolves
			// to an entity; any other from element yields columns only.
			Table table = fromElement as Table;
			if (table != null)
			{
				IEntity entity = IdentifierUtil.ApplyResolve<IEntity>(table.MetaObjectId, context);
				if (entity != null)
				{
					foreach (IAssociation association in entity.GetAssociations(
						true, AssociationDirection.Both, AssociationType.Reference | AssociationType.ReferenceSet, false))
					{
						string text = association.Identifier.ToString();
						string name = PathIdentifier.ValidName(text);
						items.Add(new AutoCompletionItem(name, text, associationIcon));
					}
				}
			}
		}
	}

	internal class AssociationMemberPosition : AutoCompletionPosition
	{
		private readonly IEntity contextObject;

		private readonly IAssociation association;

		internal AssociationMemberPosition(IEntity contextObject, IAssociation association)
		{
			this.contextObject = contextObject;
			this.association = association;
		}

		internal override void AddAutoCompletionItems(IHasContext context, List<AutoCompletionItem> items, bool inFromClause)
		{
			// Lists the entity at the far end of the association from contextObject, together with
			// its specializations in the order SortedSpecializationsIncludingSelf gives; a null
			// far end adds nothing.
			IEntity entity = association.OtherSide(contextObject);
			if (entity != null)
			{
				foreach (IEntity entity2 in entity.SortedSpecializationsIncludingSelf())
				{
					string text = entity2.Identifier.ToString();
					string name = PathIdentifier.ValidName(text);
					items.Add(new AutoCompletionItem(name, text, ImageRegistry.Get(entity2)));
				}
			}
		}
	}

	internal class ScopeModulePosition : AutoCompletionPosition
	{
		private readonly OqlScope scope;

		private readonly string moduleName;

		internal ScopeModulePosition(OqlScope scope, string moduleName)
		{
			this.scope = scope;
			this.moduleName = moduleName;
		}

		internal override void AddAutoCompletionItems(IHasContext context, List<AutoCompletionItem> items, bool inFromClause)
		{
			foreach (KeyValuePair<string, object> keyValuePair in scope.GetReachableDefinitions())
			{
				// The dot is part of the prefix: with moduleName Sales, the key Sales.Order passes
				// and shows as Order with Sales.Order as its detail, while SalesArchive.X fails.
				if (keyValuePair.Key.StartsWith(moduleName + "."))
				{
					string text = keyValuePair.Key;
					string name = PathIdentifier.ValidName(keyValuePair.Key.Substring(moduleName.Length + 1));
					// Values of any other type are skipped, and ambiguous names never reach this
					// loop because GetReachableDefinitions drops null entries.
					if (keyValuePair.Value is Table)
					{
						items.Add(new AutoCompletionItem(name, text, tableIcon));
					}
					else if (keyValuePair.Value is IEntity)
					{
						items.Add(new AutoCompletionItem(name, text, ImageRegistry.Get(keyValuePair.Value)));
					}
					else if (keyValuePair.Value is MetaObjectAssociation)
					{
						items.Add(new AutoCompletionItem(name, text, associationIcon));
					}
				}
			}

			// Only in a from clause are the module's own entities added as well, with the module
			// resolved from its name; an unknown module adds nothing more.
			if (inFromClause)
			{
				IModule module = IdentifierUtil.Resolve<IModule>(new ModuleIdentifier(moduleName), context);
				if (module != null)
				{
					foreach (IEntity entity in module.DomainModel.Entities)
					{
						items.Add(new AutoCompletionItem(
							PathIdentifier.ValidName(entity.Name), entity.Identifier.ToString(), ImageRegistry.Get(entity)));
					}
				}
			}
		}
	}

	internal class MetaObjectMemberModulePosition : AutoCompletionPosition
	{
		private readonly IEntity contextObject;

		private readonly string moduleName;

		internal MetaObjectMemberModulePosition(IEntity contextObject, string moduleName)
		{
			this.contextObject = contextObject;
			this.moduleName = moduleName;
		}

		internal override void AddAutoCompletionItems(IHasContext context, List<AutoCompletionItem> items, bool inFromClause)
		{
			foreach (IAssociation association in contextObject.GetAssociations(true,AssociationDirection.Both, AssociationType.Reference | AssociationType.ReferenceSet, false))
			{
				// Keeps only the associations whose full identifier lies in the given module, then
				// shows the plain Name with the identifier as the detail.
				if (association.Identifier.ToString().StartsWith(moduleName + "."))
				{
					items.Add(new AutoCompletionItem(PathIdentifier.ValidName(((INamedObject)association).Name),
						association.Identifier.ToString(), associationIcon));
				}
			}
		}
	}

	internal class AssociationMemberModulePosition : AutoCompletionPosition
	{
		private readonly IEntity contextObject;

		private readonly IAssociation association;

		private readonly string moduleName;

		internal AssociationMemberModulePosition(IEntity contextObject, IAssociation association, string moduleName)
		{
			this.contextObject = contextObject;
			this.association = association;
			this.moduleName = moduleName;
		}

		internal override void AddAutoCompletionItems(IHasContext context, List<AutoCompletionItem> items, bool inFromClause)
		{
			IEntity entity = association.OtherSide(contextObject);
			if (entity != null)
			{
				foreach (IEntity entity2 in entity.SortedSpecializationsIncludingSelf())
				{
					// Applies the same module prefix filter to the far-end entity and its
					// specializations.
					if (entity2.Identifier.ToString().StartsWith(moduleName + "."))
					{
						items.Add(new AutoCompletionItem(PathIdentifier.ValidName(entity2.Name),
							entity2.Identifier.ToString(), ImageRegistry.Get(entity2)));
					}
				}
			}
		}
	}

	/// <summary>
	/// Completion for the right-hand side of a comparison: NULL first, then scope items and
	/// parameters, then literals that fit the type of the left-hand side.
	/// </summary>
	internal class RhsState : AutoCompletionState
	{
		private readonly OqlQueryContext context;

		private readonly OqlScope scope;

		private readonly Expr lhs;

		internal RhsState(OqlQueryContext context, OqlScope scope, Expr lhs)
		{
			this.context = context;
			this.scope = scope;
			this.lhs = lhs;
		}

		internal override List<AutoCompletionItem> GetItems(IHasContext serverContext, string completionText)
		{
			List<AutoCompletionItem> list = new List<AutoCompletionItem>();
			list.Add(new AutoCompletionItem("NULL"));
			AddScopeItems(context, list, scope, true);
			AddParameterItems(list, context);
			AddRhsItems(list);
			return list;
		}

		private void AddRhsItems(List<AutoCompletionItem> items)
		{
			// With no left-hand side the type stays Boolean, so the literals offered are 'true'
			// and 'false'.
			DataType lType = DataType.Boolean;
			if (lhs != null)
			{
				// The left expression is post-processed before its type is asked for.
				lhs.PostProcess(context, scope);
				lType = lhs.GetExprType(context);
			}
			if (lType.IsBoolean)
			{
				AddKeywordItems(items, new[] { "'true'", "'false'" });
				return;
			}
			if (lType.IsEnumeration)
			{
				// If the enumeration cannot be resolved, no literals are added; otherwise each
				// value appears quoted by name, so a value Open with caption In progress gives
				// 'Open' with the detail 'In progress' ('Open').
				Enumeration enumeration = IdentifierUtil.Resolve<Enumeration>(lType.EnumerationId, context);
				if (enumeration != null)
				{
					foreach (EnumerationValue enumerationValue in enumeration.Values)
					{
						string name = $"'{enumerationValue.Name}'";
						string detail = $"'{enumerationValue.Caption}' ('{enumerationValue.Name}')";
						items.Add(new AutoCompletionItem(name, detail));
					}
					return;
				}
			}
			else if (lType.Kind == DataTypeKind.DateTime)
			{
				// Date-time operands get the current date-time token plus each begin and end token
				// from XasTokens, all wrapped as '[%...%]'.
				items.Add(new AutoCompletionItem("'[%CurrentDateTime%]'"));
				foreach (string text in XasTokens.GetBeginEndTokens())
				{
					items.Add(new AutoCompletionItem("'[%" + text + "%]'"));
				}
				return;
			}
			else if (lType.IsObjectOrList)
			{
				// CurrentUser is offered when the object type specializes the system user entity,
				// and one UserRole_ token per project role when it specializes the system user
				// role entity; a null entity skips both.
				IEntity entity = lType.Entity;
				IEntity entity2 = IdentifierUtil.ApplyResolve<IEntity>(SystemModule.UserId, context);
				if (entity != null && entity.IsSpecializationOf(entity2))
				{
					items.Add(new AutoCompletionItem("'[%CurrentUser%]'"));
				}
				IEntity entity3 = IdentifierUtil.ApplyResolve<IEntity>(SystemModule.UserRoleId, context);
				if (entity != null && entity.IsSpecializationOf(entity3))
				{
					foreach (UserRole userRole in context.GetProject().Security.UserRoles)
					{
						items.Add(new AutoCompletionItem("'[%UserRole_" + userRole.Name + "%]'"));
					}
				}
			}
		}
	}

	/// <summary>
	/// General expression completion: scope items, then parameters, with no literals based on type.
	/// </summary>
	internal class ScopeState : AutoCompletionState
	{
		private readonly OqlQueryContext context;

		private readonly OqlScope scope;

		internal ScopeState(OqlQueryContext context, OqlScope scope)
		{
			this.context = context;
			this.scope = scope;
		}

		internal override List<AutoCompletionItem> GetItems(IHasContext serverContext, string completionText)
		{
			List<AutoCompletionItem> list = new List<AutoCompletionItem>();
			AddScopeItems(context, list, scope, true);
			AddParameterItems(list, context);
			return list;
		}
	}

	/// <summary>
	/// Each level keeps its own name table, and lookups go outward from this level through
	/// parentScope.
	/// </summary>
	public class OqlScope
	{
		private readonly Dictionary<string, object> scopeMap;

		private readonly OqlScope parentScope;

		internal OqlScope()
		{
			this.scopeMap = new Dictionary<string, object>();
			this.parentScope = null;
		}

		internal OqlScope(OqlScope parentScope) : this()
		{
			this.parentScope = parentScope;
		}

		/// <summary>
		/// A second definition at the same level stores null to mark the name ambiguous, and any
		/// later definition of that name leaves it null.
		/// </summary>
		internal void Define(string name, object obj)
		{
			if (this.scopeMap.ContainsKey(name))
			{
				this.scopeMap[name] = null;
			}
			else
			{
				this.scopeMap[name] = obj;
			}
		}

		internal bool IsDefined(string name)
		{
			return this.scopeMap.ContainsKey(name) || (this.parentScope != null && this.parentScope.IsDefined(name));
		}

		internal bool IsDefinedAtThisLevel(string name)
		{
			return this.scopeMap.ContainsKey(name);
		}

		internal OqlScope GetDefiningScope(string name)
		{
			if (this.IsDefinedAtThisLevel(name))
			{
				return this;
			}
			if (this.parentScope != null)
			{
				return this.parentScope.GetDefiningScope(name);
			}
			return null;
		}

		/// <summary>
		/// The nearest level that holds the name wins even when its value is null, so an ambiguous
		/// inner name hides an outer definition instead of falling back to it.
		/// </summary>
		internal object Resolve(string name)
		{
			object result = null;
			if (this.scopeMap.ContainsKey(name))
			{
				result = this.scopeMap[name];
			}
			else if (this.parentScope != null)
			{
				result = this.parentScope.Resolve(name);
			}
			return result;
		}

		/// <summary>
		/// True when the name exists at some level but resolves to null, which is the case after
		/// two definitions at its nearest level.
		/// </summary>
		internal bool IsAmbiguous(string name)
		{
			return this.IsDefined(name) && this.Resolve(name) == null;
		}

		/// <summary>
		/// Only this level's entries are copied into a new table; the parent scope is shared, so
		/// definitions added to the copy leave the original unchanged.
		/// </summary>
		internal OqlScope GetCopy()
		{
			OqlScope oqlScope = new OqlScope(this.parentScope);
			foreach (KeyValuePair<string, object> keyValuePair in this.scopeMap)
			{
				oqlScope.scopeMap.Add(keyValuePair.Key, keyValuePair.Value);
			}
			return oqlScope;
		}
		
		/// <summary>
		/// Flattens the chain from innermost to outermost, and the first occurrence of a key wins.
		/// An inner Order stored as null and an outer Order bound to a Table yield no Order entry
		/// at all.
		/// </summary>
		internal Dictionary<string, object> GetReachableDefinitions()
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			// Records every key already met, ambiguous ones included, so that an inner null still
			// hides the same name at outer levels.
			List<string> list = new List<string>();
			for (OqlScope oqlScope = this; oqlScope != null; oqlScope = oqlScope.parentScope)
			{
				foreach (KeyValuePair<string, object> keyValuePair in oqlScope.scopeMap)
				{
					if (!list.Contains(keyValuePair.Key))
					{
						if (keyValuePair.Value != null)
						{
							dictionary.Add(keyValuePair.Key, keyValuePair.Value);
						}
						list.Add(keyValuePair.Key);
					}
				}
			}
			return dictionary;
		}
	}
}
