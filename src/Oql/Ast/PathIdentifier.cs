/*
 * Holds a query path as a list of tokens and, in PostProcess, resolves it against a scope and the
 * project model into a chain of OqlPathStep objects. It also records at most one resolve error and
 * the auto-completion position reached. Names sit at even token indices and separators ('.' or
 * '/') at odd ones, so "M.Order/M.Assoc/M.Customer.Name" is 13 tokens. Resolution starts at the
 * root token. It then alternates between ResolveMetaObjectMember and ResolveAssociationMember,
 * each consuming a "/Module.Name" segment of four tokens. CheckForErrors reads what PostProcess
 * stored, so it must run afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Antlr.Runtime;

using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
	public class PathIdentifier : OqlAstNode
	{
		private readonly List<IToken> tokens;
		private OqlScope definingScope;
		private OqlPathStep path;
		private string resolveError;
		private AutoCompletionPosition position;

		/// <summary>
		/// Stored upper-case; IsOqlKeyword upper-cases its argument before the linear search, so
		/// matching ignores case.
		/// </summary>
		private static readonly string[] oqlKeywords =
			new string[] {
				"SELECT", "DISTINCT", "FROM", "JOIN", "WHERE", "GROUP", "BY", "HAVING", "UNION",
				"ALL", "AS", "ON", "NOT", "INNER", "OUTER", "LEFT", "RIGHT", "FULL",
				"ORDER", "ASC", "DESC", "LIMIT", "OFFSET", "LIKE", "IN", "IS", "EXISTS",
				"CASE", "WHEN", "THEN", "ELSE", "END", "AND", "OR", "NULL",
				"SUM", "COUNT", "AVG", "MIN", "MAX", "CAST", "COALESCE", "DATEDIFF", "DATEPART", "ROUND",
				"RANGEBEGIN", "RANGEEND", "BOOLEAN", "DATETIME", "FLOAT", "INTEGER", "LONG", "STRING",
				"YEAR", "QUARTER", "MONTH", "DAYOFYEAR", "DAY", "WEEK", "WEEKDAY", "HOUR", "MINUTE", "SECOND", "MILLISECOND",
			};

		internal static bool IsOqlKeyword(string name)
		{
			return Array.IndexOf(oqlKeywords, name.ToUpperInvariant()) >= 0;
		}

		/// <summary>
		/// Splits on '.', wraps each keyword part in double quotes keeping its case, and rejoins
		/// with '.', e.g. "Sales.Order" becomes Sales."Order" because ORDER is a keyword.
		/// </summary>
		internal static string ValidName(string name)
		{
			StringBuilder sb = new StringBuilder();
			string[] parts = name.Split('.');
			for (int i = 0; i < parts.Length; i++) {
				if (IsOqlKeyword(parts[i])) {
					sb.Append("\"").Append(parts[i]).Append("\"");
				} else {
					sb.Append(parts[i]);
				}
				if (i < parts.Length - 1) {
					sb.Append(".");
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Starts as a one-token path; Tokens returns this same list instance, so tokens added
		/// through it lengthen the path.
		/// </summary>
		internal PathIdentifier(IToken token)
		{
			tokens = ListUtil.New(token);
			path = null;
			resolveError = null;
			position = null;
		}

		internal List<IToken> Tokens
		{
			get { return tokens; }
		}

		internal bool Asterisk
		{
			get { return tokens[tokens.Count - 1].Text == "*"; }
		}

		internal OqlScope DefiningScope
		{
			get { return definingScope; }
		}

		internal OqlPathStep Path
		{
			get { return path; }
		}

		/// <summary>
		/// Concatenates raw token texts, separators included and without spaces, so it reproduces
		/// the path as written.
		/// </summary>
		internal string Text
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (IToken token in tokens) {
					sb.Append(token.Text);
				}
				return sb.ToString();
			}
		}

		/// <summary>
		/// Unknown until PostProcess has built a path, and also when resolution stopped before any
		/// step was created.
		/// </summary>
		internal DataType GetPathType(IHasContext context)
		{
			if (path != null) {
				return path.GetStepType(context);
			} else {
				return DataType.Unknown;
			}
		}

		internal AutoCompletionPosition Position
		{
			get { return position; }
		}

		/// <summary>
		/// Compares only even-indexed (name) tokens, skipping the separators between them; two
		/// names that both read ID in any case count as equal. Paths of different token counts are
		/// never equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is PathIdentifier) {
				PathIdentifier that = (PathIdentifier) obj;
				if (this.tokens.Count == that.tokens.Count) {
					for (int i = 0; i < this.tokens.Count; i += 2) {
						string thisText = OqlAstNode.GetTokenText(this.tokens[i]);
						string thatText = OqlAstNode.GetTokenText(that.tokens[i]);
						if (thisText.ToUpperInvariant() == "ID" && thatText.ToUpperInvariant() == "ID") {
							// Ignore ids
						} else if (thisText != thatText) {
							return false;
						}
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// XORs the hashes of the same name tokens that Equals compares.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = OqlAstNode.GetTokenText(tokens[0]).GetHashCode();
			for (int i = 2; i < tokens.Count; i += 2) {
				hash ^= OqlAstNode.GetTokenText(tokens[i]).GetHashCode();
			}
			return hash;
		}

		internal void PostProcess(OqlQueryContext context, OqlScope scope)
		{
			// Every result is reset first, so a repeated PostProcess never keeps a path, error or
			// position from an earlier run.
			path = null;
			definingScope = null;
			resolveError = null;
			position = null;
			string root = GetTokenText(tokens[0]);
			// A bare "*" becomes an all-columns step with no scope lookup.
			if (root == "*") {
				path = new AllColumnsStep();
				return;
			}
			// Ambiguity is tested before definition, so a name defined twice reports that rather
			// than resolving to either definition.
			if (scope.IsAmbiguous(root)) {
				resolveError = string.Format("Ambiguous name '{0}'.", root);
				return;
			}
			if (scope.IsDefined(root)) {
				object thing = scope.Resolve(root);
				definingScope = scope.GetDefiningScope(root);
				if (thing is OqlColumn) {
					// The step is kept even when extra tokens make the path an error, so the root
					// still has a type.
					path = ((OqlColumn) thing).CreateStep(tokens[0]);
					if (tokens.Count > 1) {
						resolveError = "A column name cannot be followed by more path parts.";
						return;
					}
				} else if (thing is SelectColumn) {
					path = new ColumnAliasStep((SelectColumn) thing);
					if (tokens.Count > 1) {
						resolveError = "A column alias cannot be followed by more path parts.";
						return;
					}
				} else if (thing is FromElement) {
					FromElement table = (FromElement) thing;
					path = new TableAliasStep(table);

					// Set before looking at further tokens, so completion can offer table members
					// even when the path ends at the alias.
					position = new TableMemberPosition(table);
					if (tokens.Count > 1) {
						// An entity table continues at the separator (index 1) as an entity
						// member. Other from elements accept only "*" or exactly one column whose
						// name matches exactly; zero or several matches give an error.
						if (table is Table) {
							IEntity metaObject = IdentifierUtil.ApplyResolve(((Table) table).MetaObjectId, context);
							if (metaObject != null) {
								ResolveMetaObjectMember(context, metaObject, path, 1);
							}
						} else {
							if (CheckTokensAt(1)) {
								string memberName = GetTokenText(tokens[2]);
								if (memberName == "*") {
									path.NextStep = new AllColumnsStep();
								} else {
									List<OqlColumn> columns = table.GetColumns(context).Where(c => c.Name == memberName).ToList();
									if (columns.Count == 1) {
										path.NextStep = columns[0].CreateStep(tokens[2]);
									} else {
										resolveError = "Cannot resolve column '" + memberName + "' in table '" + root + "'.";
									}
								}
							}
						}
					}
				}
			} else {
				// look for module
				IModule module = IdentifierUtil.Resolve<IModule>(ModuleIdentifier.FromString(root), context);
				// A root that the scope does not define is tried as a module name.
				if (module == null) {
					resolveError = "Cannot resolve path part '" + root + "'.";
					return;
				}
				if (tokens.Count == 1) {
					resolveError = "A module name must be followed by a '.' and then either an entity name or an association name.";
					return;
				}
				if (tokens[1].Text != ".") {
					resolveError = "A module name must be followed by a '.'.";
					return;
				}
				// Set once the '.' is confirmed, so completion can offer the module's entities.
				position = new ScopeModulePosition(scope, module.Name);
				// process /entity name/
				if (!CheckTokensAt(1)) {
					return;
				}
				// Builds the qualified name, e.g. root "Sales" and token "Order" give
				// "Sales.Order".
				string name = GetTokenText(tokens[2]);
				string entityName = root + "." + name;
				if (scope.IsAmbiguous(entityName)) {
					resolveError = string.Format("Ambiguous name '{0}'.", entityName);
					return;
				}
				// An unaliased FROM table or an association of a FROM table is defined under this
				// qualified name (see Table.AddToScope).
				if (scope.IsDefined(entityName)) {
					object thing = scope.Resolve(entityName);
					if (thing is Table) {
						IEntity metaObject = IdentifierUtil.Resolve<IEntity>(((Table) thing).MetaObjectId, context);
						if (metaObject == null) {
							resolveError = "Cannot resolve object name '" + entityName + "'.";
							return;
						}
						// The true flag records that the entity was found in scope. Member
						// resolution starts at index 3, the separator after the entity name.
						MetaObjectStep nextStep = new MetaObjectStep(tokens[0], tokens[2], metaObject, true);
						path = nextStep;
						ResolveMetaObjectMember(context, metaObject, nextStep, 3);
					} else if (thing is MetaObjectAssociation) {
						MetaObjectAssociation metaObjectAssoc = (MetaObjectAssociation) thing;
						AssociationStep nextStep = new AssociationStep(tokens[0], tokens[2], metaObjectAssoc.MetaObject, metaObjectAssoc.Association);
						path = nextStep;
						ResolveAssociationMember(context, metaObjectAssoc.MetaObject, metaObjectAssoc.Association, nextStep, 3);
					}
				} else {
					// Not in scope: the entity is looked up in the model and flagged as not found
					// in scope, which CheckForErrors reports as an undefined table outside the
					// FROM clause.
					IEntity metaObject = IdentifierUtil.Resolve<IEntity>(EntityIdentifier.FromString(entityName), context);
					if (metaObject != null) {
						MetaObjectStep nextStep = new MetaObjectStep(tokens[0], tokens[2], metaObject, false);
						path = nextStep;
						ResolveMetaObjectMember(context, metaObject, nextStep, 3);
					} else {
						resolveError = "Cannot resolve object name '" + entityName + "'.";
					}
				}
			}
		}

		/// <summary>
		/// tokenIndex points at a separator; when it is the last token the path ends in a
		/// separator, e.g. "Mod." (2 tokens) fails CheckTokensAt(1), and the error is stored.
		/// </summary>
		private bool CheckTokensAt(int tokenIndex)
		{
			if (tokens.Count == tokenIndex + 1) {
				resolveError = "A path cannot end in a '.' or a '/'.";
				return false;
			} else {
				return true;
			}
		}

		/// <summary>
		/// tokenIndex is the separator after the entity name. With exactly one more name token it
		/// is "*", ID or an attribute; otherwise it must be "/Module.Assoc", after which
		/// ResolveAssociationMember continues four tokens later. Trace for the 13-token example:
		/// index 3 finds the association in tokens 4 and 6, index 7 finds the entity in tokens 8
		/// and 10, and index 11 resolves Name as an attribute.
		/// </summary>
		private void ResolveMetaObjectMember(OqlQueryContext context, IEntity entity, OqlPathStep currentStep, int tokenIndex)
		{
			if (tokens.Count == tokenIndex) {
				return;
			}
			// Set before any error check so completion still works on an incomplete path; the flag
			// is true when the separator is '/', where an association name follows.
			position = new MetaObjectMemberPosition(entity, tokens[tokenIndex].Text == "/");
			if (!CheckTokensAt(tokenIndex)) {
				return;
			}
			if (tokens.Count == tokenIndex + 2) {
				string attributeName = GetTokenText(tokens[tokenIndex + 1]);
				if (attributeName == "*") {
					currentStep.NextStep = new AllColumnsStep();
					return;
				}
				// ID in any case maps to the entity's identifier and takes precedence over an
				// attribute of that name.
				if (attributeName.ToUpperInvariant() == "ID") {
					currentStep.NextStep = new IdStep(entity.Identifier);
					return;
				}
				// Attribute names match case-sensitively, and exactly one match is required.
				List<IAttr> attrs = entity.GetAttributes(true, true, true).FindAll(attr => attr.Name == attributeName);
				if (attrs.Count != 1) {
					resolveError = string.Format("Cannot resolve attribute '{0}' in {1}.",
						attributeName, Description.TypeAndName(entity, true, true));
					return;
				}
				currentStep.NextStep = new AttributeStep(tokens[tokenIndex + 1], attrs[0]);
			} else {
				if (tokens[tokenIndex].Text != "/") {
					resolveError = "An association name must be prefixed by a '/'.";
					return;
				}
				if (tokens[tokenIndex + 2].Text != ".") {
					resolveError = "An association name must be separated by a '.'.";
					return;
				}
				// Records the association's module for completion before the path is known to be
				// complete.
				position = new MetaObjectMemberModulePosition(entity, GetTokenText(tokens[tokenIndex + 1]));
				// Catches a path ending right after the module's '.', e.g. "/Mod.".
				if (!CheckTokensAt(tokenIndex + 2)) {
					return;
				}
				string assocName = GetTokenText(tokens[tokenIndex + 1]) + "." + GetTokenText(tokens[tokenIndex + 3]);
				AssociationIdentifier assocId = AssociationIdentifier.FromString(assocName);
				IAssociation association = IdentifierUtil.ResolveSystemAware(assocId, context, entity);
				if (association == null) {
					resolveError = string.Format("Cannot resolve association '{0}' in {1}.",
						assocName, Description.TypeAndName(entity, true, true));
					return;
				}
				AssociationStep nextStep = new AssociationStep(tokens[tokenIndex + 1], tokens[tokenIndex + 3], entity, association);
				currentStep.NextStep = nextStep;
				// Continues at the token after the association name.
				ResolveAssociationMember(context, entity, association, nextStep, tokenIndex + 4);
			}
		}

		/// <summary>
		/// After an association only "/Module.Entity" may follow, using four tokens from
		/// tokenIndex. The entity must be a specialization of the association's other side as seen
		/// from contextObject. Its members are then resolved by ResolveMetaObjectMember.
		/// </summary>
		private void ResolveAssociationMember(OqlQueryContext context, IEntity contextObject, IAssociation assoc, AssociationStep assocStep, int tokenIndex)
		{
			if (tokens.Count == tokenIndex) {
				return;
			}
			if (tokens[tokenIndex].Text != "/") {
				resolveError = "An entity name must be prefixed by a '/'.";
				return;
			}
			position = new AssociationMemberPosition(contextObject, assoc);
			// With more than two tokens left the module is known, so the completion position is
			// narrowed to it.
			if (tokens.Count > tokenIndex + 2) {
				if (tokens[tokenIndex + 2].Text != ".") {
					resolveError = "An entity name must be separated by a '.'.";
					return;
				}
				position =  new AssociationMemberModulePosition(contextObject, assoc, GetTokenText(tokens[tokenIndex + 1]));
			}
			// Fewer than four tokens, e.g. "/M" or "/M.", cannot name an entity.
			if (tokens.Count < tokenIndex + 4) {
				resolveError = "An association name can only be followed by an entity name.";
				return;
			}
			string entityName = GetTokenText(tokens[tokenIndex + 1]) + "." + GetTokenText(tokens[tokenIndex + 3]);
			EntityIdentifier entityId = EntityIdentifier.FromString(entityName);
			IEntity metaObject = IdentifierUtil.Resolve<IEntity>(entityId, context);
			if (metaObject == null) {
				resolveError = "Cannot resolve entity '" + entityName + "'.";
				return;
			}
			// Subtypes of the association's other side are accepted as targets, not only that
			// entity itself.
			if (!metaObject.IsSpecializationOf(assoc.OtherSide(contextObject))) {
				resolveError = string.Format("Cannot reach {0} from {1} using {2}.",
					Description.TypeAndName(metaObject, true, true), Description.TypeAndName(contextObject, true, true), Description.TypeAndName(assoc, true, true));
				return;
			}
			MetaObjectStep nextStep = new MetaObjectStep(tokens[tokenIndex + 1], tokens[tokenIndex + 3], metaObject, false);
			assocStep.NextStep = nextStep;
			ResolveMetaObjectMember(context, metaObject, nextStep, tokenIndex + 4);
		}

		internal void CollectIdentifiers(List<Identifier> identifiers)
		{
			if (path != null) {
				path.CollectIdentifiers(identifiers);
			}
		}

		/// <summary>
		/// Reports the stored resolve error first. A path rooted at an entity not found in scope is
		/// reported as an undefined table, unless it is a lone step in the FROM clause, where it is
		/// the table declaration itself. Attributes of types that Table.GetColumns also leaves out
		/// are rejected.
		/// </summary>
		internal void CheckForErrors(IHasContext context, ErrorCollection errors, bool inFromClause)
		{
			if (resolveError != null) {
				errors.AddError(resolveError, Range);
			}
			MetaObjectStep metaObjectStep = path as MetaObjectStep;
			if (metaObjectStep != null) {
				if (!inFromClause || path != path.LastStep) {
					if (!metaObjectStep.WasFoundInScope) {
						errors.AddError("Undefined table '" + metaObjectStep.MetaObjectId + "'.", Range);
					}
				}
			}
			// Re-resolves the attribute from its identifier and skips the check when that yields
			// null.
			if (path != null && path.LastStep is AttributeStep) {
				IAttr attr = IdentifierUtil.Resolve<IAttr>(((AttributeStep) path.LastStep).AttributeId, context);
				if (attr != null) {
					if (attr.Type == AttributeType.Binary || attr.Type == AttributeType.HashString) {
						errors.AddError(Description.TypeAndName(attr, false, true) +
							" is of type " + attr.Type + ", which is not supported in OQL queries.", Range);
					}
				}
			}
		}
	}
}
